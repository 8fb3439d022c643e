// Data of the PelleTix selector replacement (not the maker's data): the chilled beams the selector
// offers, by product category, and the versions of the PelleTix plug-in the update server lists.
// Values: Qv supply air l/s; CnPh/HnPh cooling/heating power W; CnDp/HnDp water pressure drop Pa;
// CnQv/HnQv water flow l/s; Length, Width, Height, DuctD (supply air connection) and PipeD (water
// connections) mm.
namespace Servers
{
    public static class PelleTixCatalogue
    {
        public const string Beams = @"<catalogue>
  <family Category='FAM_CHBM'>
    <Class>CoolingBeamType</Class>
    <ProductCode>PTX-HALO</ProductCode>
    <variant><ProductID>PTX-HALO-600-1200</ProductID><Qv>25</Qv><CnPh>620</CnPh><HnPh>480</HnPh><CnDp>8500</CnDp><HnDp>6200</HnDp><CnQv>0.074</CnQv><HnQv>0.012</HnQv><Length>1200</Length><Width>600</Width><Height>210</Height><DuctD>125</DuctD><PipeD>15</PipeD></variant>
    <variant><ProductID>PTX-HALO-600-2400</ProductID><Qv>45</Qv><CnPh>1180</CnPh><HnPh>910</HnPh><CnDp>11200</CnDp><HnDp>7400</HnDp><CnQv>0.141</CnQv><HnQv>0.022</HnQv><Length>2400</Length><Width>600</Width><Height>210</Height><DuctD>160</DuctD><PipeD>15</PipeD></variant>
  </family>
  <family Category='FAM_CHBM'>
    <Class>CoolingBeamType</Class>
    <ProductCode>PTX-LINEA</ProductCode>
    <variant><ProductID>PTX-LINEA-300-1800</ProductID><Qv>18</Qv><CnPh>540</CnPh><CnDp>9300</CnDp><CnQv>0.064</CnQv><Length>1800</Length><Width>300</Width><Height>180</Height><DuctD>100</DuctD><PipeD>12</PipeD></variant>
  </family>
</catalogue>";

        public const string PluginVersions = @"<plugins>
  <plugin Platform='mcrev' Name='Quavevel Woods Revit plugin'>
    <version Number='0.9.0.0' Guid='{9A3E5D20-1C7B-4F64-8B2A-5E9C0D4F7A13}' />
    <version Number='1.0.0.0' Guid='{2F6C1B7E-4A8D-4C39-9E15-7B0D3A6F2C81}' />
  </plugin>
</plugins>";
    }
}
