namespace ADP1047_Project 
{
    /// <summary>
    /// Holds one channel's measurement settings as display text. Values are stored unparsed, so
    /// callers do any number formatting or parsing themselves.
    /// </summary>
    public class ChannelInfo

    {
        public string measurnment;
        public string offset;
        public string project;
        public string units;

        public string Measurnment

        {
            set
            {
                measurnment = (string)value;
            }
            get
            {
                return measurnment;
            }
        }

        public string OFFSet

        {
            set
            {
                offset = (string)value;
            }
            get
            {
                return offset;
            }
        }
        public string Units

        {
            set
            {
                units = (string)value;
            }
            get
            {
                return units;
            }
        }
    }
}
