namespace ADP1047_Project
{
    /// <summary>
    /// One plotted point. X and Y are plain doubles with no range checks.
    /// </summary>
    public class Cordinates
    {
        double x, y;
        public double X
        {
            set
            {
                x = (double)value;
            }
            get
            {
                return x;
            }
        }
        public double Y
        {
            set
            {
                y = (double)value;
            }
            get
            {
                return y;
            }
        }
    }
}
