namespace TalbeTo.GMapCF
{
    /// <summary>
    /// What the reverse geocoder finds at a position.
    /// </summary>
    public class Placemark
    {
        private string address;

        public Placemark(string address)
        {
            this.address = address;
        }

        public string Address
        {
            get { return address; }
        }
    }
}
