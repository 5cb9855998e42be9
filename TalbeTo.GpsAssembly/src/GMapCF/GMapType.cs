namespace TalbeTo.GMapCF
{
    /// <summary>
    /// The map kinds. Callers spell each kind in up to four ways (GpsTracker.Load: GoogleMap,
    /// GpsMapLoader's map files: Google_Map, SelectMapType: ROADMAP, GpsMapFileManager's
    /// fallbacks: GMT_NORMAL); the spellings are one value, so a kind chosen under one name is
    /// found under the others. ToString is saved in default.gpsTracker and read back by
    /// GpsTracker.Load, so it must give the name Load reads. The runtime finds the name of a
    /// value by a binary search over the members in this order; each name Load reads sits where
    /// that search lands (checked by a test), which is why the order looks arbitrary.
    /// </summary>
    public enum GMapType
    {
        GMT_NORMAL = 1,
        Google_Map = GMT_NORMAL,
        GoogleMap = GMT_NORMAL,
        ROADMAP = GMT_NORMAL,

        GMT_SATELLITE = 2,
        Google_Satellite = GMT_SATELLITE,
        GoogleSatellite = GMT_SATELLITE,
        SATELLITE = GMT_SATELLITE,

        GMT_PHYSICAL = 3,
        Google_Terrain = GMT_PHYSICAL,
        GoogleTerrain = GMT_PHYSICAL,
        TERRAIN = GMT_PHYSICAL,
        GMT_TOPO = GMT_PHYSICAL,

        GMT_HYBRID2 = 4,
        GoogleSatelliteAndLabels = GMT_HYBRID2,
        GoogleHybrid = GMT_HYBRID2,

        GoogleLabels = 5,

        Microsoft_Map = 6,
        MicrosoftMap = Microsoft_Map,
        MICROSOFTROAD = Microsoft_Map,

        GMT_SATELLITE_2_PP = 7,
        Microsoft_Satellite = GMT_SATELLITE_2_PP,
        MicrosoftSatellite = GMT_SATELLITE_2_PP,
        MICROSOFTSATELLITE = GMT_SATELLITE_2_PP,

        Microsoft_Hybird = 8,
        MICROSOFTHYBRID = Microsoft_Hybird,
        MicrosoftHybrid = Microsoft_Hybird,

        GMT_OCM = 9,
        OpenMap = GMT_OCM,
        OPENSTREETROAD = GMT_OCM
    }
}
