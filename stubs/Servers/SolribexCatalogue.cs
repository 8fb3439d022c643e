// Replacement for the maker's unit selection data (not their data): the small catalogue the
// ExSelect route selects from. Sizes in millimetres, airflows in l/s.
namespace Servers
{
    public class SolribexUnitSize
    {
        public string Size;
        public double MaxAirflow;
        public double Length, Width, Height;
        public int DuctWidth, DuctHeight;
        /// <summary>The supply air silencer sold with the size, placed on the supply connection.</summary>
        public string Silencer;
        public double SilencerLength;
    }

    public static class SolribexCatalogue
    {
        public static readonly SolribexUnitSize[] Sizes =
        {
            new SolribexUnitSize { Size = "04", MaxAirflow = 400, Length = 2000, Width = 900, Height = 1000, DuctWidth = 400, DuctHeight = 250, Silencer = "SL-04", SilencerLength = 900 },
            new SolribexUnitSize { Size = "08", MaxAirflow = 800, Length = 2400, Width = 1200, Height = 1300, DuctWidth = 600, DuctHeight = 300, Silencer = "SL-08", SilencerLength = 1200 },
            new SolribexUnitSize { Size = "15", MaxAirflow = 1500, Length = 2800, Width = 1600, Height = 1700, DuctWidth = 800, DuctHeight = 400, Silencer = "SL-15", SilencerLength = 1500 },
        };

        /// <summary>Heat exchanger types the selection offers, with the letter of the unit code.</summary>
        public static readonly string[][] HeatExchangers = { new[] { "cross", "X" }, new[] { "rotary", "R" }, new[] { "counter", "C" } };

        /// <summary>Pressure, in Pa, of a connection the request gives none for.</summary>
        public const double DefaultPressure = 100;
    }
}
