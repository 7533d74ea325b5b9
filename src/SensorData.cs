/// <summary>
/// Defines plain value types for sensor readings: a wind record holding apparent and true wind as
/// angle, speed and x/y components plus text reference, unit, status and checksum fields; a gyro
/// record with one heading; and a GPS record with speed and track.
/// </summary>
public struct Wind_data
{
    public double apparentradangle = 0d;
    public string reference = "R";
    public double apparentspeed = 0d;
    public string speedunit = "K";
    public string status = "A";
    public string checksum;
    public double truewindx = 0d;
    public double truewindy = 0d;
    public double trueradangle = 0d;
    public double truespeed = 0d;
    public double apparentwindx = 0d;
    public double apparentwindy = 0d;

    /// <summary>
    /// Assigns every field from its matching argument, so every initial value declared on the
    /// fields is overwritten here.
    /// </summary>
    public Wind_data(double apparentradangle, string reference, double apparentspeed, string speedunit, string status, string checksum, double truewindx, double truewindy, double trueradangle, double truespeed, double apparentwindx, double apparentwindy)
    {
        this.apparentradangle = apparentradangle;
        this.reference = reference;
        this.apparentspeed = apparentspeed;
        this.speedunit = speedunit;
        this.status = status;
        this.checksum = checksum;
        this.truewindx = truewindx;
        this.truewindy = truewindy;
        this.trueradangle = trueradangle;
        this.truespeed = truespeed;
        this.apparentwindx = apparentwindx;
        this.apparentwindy = apparentwindy;
    }
}

public struct Gyro_data
{
    public double true_radheading;

    public Gyro_data(double true_radheading)
    {
        this.true_radheading = true_radheading;
    }
}

public struct Gps_data
{
    public double sog_knots = 0d;
    public double track_made_good = 0d;

    /// <summary>
    /// Sets only the speed, so track_made_good keeps its declared initial value of zero.
    /// </summary>
    public Gps_data(double sog_knots)
    {
        this.sog_knots = sog_knots;
    }
}
