/*
 * Tracks the bounding box of easting/norting points passed to Add, and Extract returns that box
 * widened by a buffer as [eastingMin, eastingMax, nortingMin, nortingMax].
 */
using System.Web;
using System.Web.SessionState;
using System.Xml.XPath;

public class MinMaxXY
{
    double eastingMin;
    double eastingMax;
    double nortingMin;
    double nortingMax;
    bool added;

    public void Add(double easting, double norting)
    {
        // The first point sets all four bounds, so the default zeros never count as a point.
        if (!added)
        {
            this.added = true;
            this.eastingMin = easting;
            this.eastingMax = easting;
            this.nortingMin = norting;
            this.nortingMax = norting;
            return;
        }
        if (easting < eastingMin)
        {
            this.eastingMin = easting;
        }

        if (easting > eastingMax)
        {
            this.eastingMax = easting;
        }
        if (norting < nortingMin)
        {
            this.nortingMin = norting;
        }

        if (norting > nortingMax)
        {
            this.nortingMax = norting;
        }
    }
    public double[] Extract(double bufferZone)
    {
        // This changes the stored bounds, so each Extract call widens the box again. With no prior
        // Add, the result is just ±bufferZone around 0.
        this.eastingMin -= bufferZone;
        this.eastingMax += bufferZone;
        this.nortingMin -= bufferZone;
        this.nortingMax += bufferZone;
        return new double[] { this.eastingMin, this.eastingMax, this.nortingMin, this.nortingMax };
    }
}
