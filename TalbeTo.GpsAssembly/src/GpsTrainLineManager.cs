/*
 * A shared manager that holds no train data of its own: both lookups are answered by whichever
 * handlers are subscribed to its two events, and an empty list comes back when none are. With
 * several handlers subscribed, the multicast call keeps only the last handler's returned list.
 */
namespace TalbeTo.GpsAssembly
{
    public class GpsTrainLineManager : GpsManager
{
    private static GpsTrainLineManager instance;
public static GpsTrainLineManager Instance
    {
        get
        {
           if(  instance == null )
           {
               instance = new GpsTrainLineManager();
           }
           return instance;
        }
    }
 
    public event PopulateGpsInfoDelegate PopulateGpsInfo;
    public delegate GpsInfoArrayList PopulateGpsInfoDelegate(object sender, GpsMapLoader.LatLongRectangle[,] rectangle, int centerX);

    public event PopulateTrainStationsNearCurrentGpsLocation PopulateTrainStationsNearByCurrentGpsLocation;
    public delegate GpsInfoArrayList PopulateTrainStationsNearCurrentGpsLocation(object sender, GpsMapLoader.LatLongRectangle[,] rectangle, int centerX);

    /// <summary>
    /// Only rectangle and centerX reach the handler; nX, nY and centerY are dropped.
    /// </summary>
    override public GpsInfoArrayList GpsInfoList(GpsMapLoader.LatLongRectangle[,] rectangle, int nX, int nY, int centerX, int centerY)
    {
        GpsInfoArrayList retList = new GpsInfoArrayList();
        if (this.PopulateGpsInfo != null)
        {
            retList = this.PopulateGpsInfo(this, rectangle, centerX);
        }
        return retList;

    }

    /// <summary>
    /// This is not part of the GpsManager overrides, so callers must hold this class to reach it.
    /// </summary>
    public GpsInfoArrayList GpsNearbyTrainStations(GpsMapLoader.LatLongRectangle[,] rectangle, int centerX)
    {
        GpsInfoArrayList retList = new GpsInfoArrayList();
        if (this.PopulateTrainStationsNearByCurrentGpsLocation != null)
        {
            retList = this.PopulateTrainStationsNearByCurrentGpsLocation(this, rectangle, centerX);
        }
        return retList;

    }

}
}
