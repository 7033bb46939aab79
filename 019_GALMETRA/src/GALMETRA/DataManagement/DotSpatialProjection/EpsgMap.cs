/*
 * Turns integer coordinate-system codes into DotSpatial ProjectionInfo objects and, in the other
 * direction, finds the predefined Datum whose projection parameters match a given ProjectionInfo.
 * GetProjection resolves a code through one fixed switch: a listed code either returns a member of
 * the shared Geographic or Projected catalogue or throws IndexOutOfRangeException, and any
 * unlisted code is handed to ProjectionInfo.FromEpsgCode. GetDatum walks every category and entry
 * of the same two catalogues, Projected first and Geographic second, and asks Matches to compare
 * each entry with the input. It returns the first named datum that matches, or null. Both public
 * methods are static and read only the two static catalogue properties, so they need no setup call
 * and can be called in any order.
 */
using System;
using DotSpatial.Projections;

namespace GALMETRA.DataManagement.DotSpatialProjection
{
    /// <summary>
    /// Has no instance state: every member is static, so the class acts as a lookup table and
    /// creating an instance gives access to nothing extra. The two catalogue properties below are
    /// its only state. Their initializers run before either catalogue is first read, and
    /// GetProjection and GetDatum share them.
    /// </summary>
    public class EpsgMap
    {
        #region Properties

        /// <summary>
        /// Catalogue of geographic systems grouped into categories such as Oceans, Africa, Europe,
        /// Asia and SpheroidBased. The switch in GetProjection reads members from it directly, and
        /// the second loop in GetDatum searches it by category and entry name. The setter is
        /// private, so only code inside this class could replace the instance, and nothing here
        /// does. Every caller therefore sees the object built by this initializer.
        /// </summary>
        public static GeographicSystems Geographic { get; private set; } = new GeographicSystems();
        /// <summary>
        /// Catalogue of projected systems grouped into categories such as UtmWgs1984,
        /// NationalGrids, World, WorldSpheroid and the state-plane groups. Most listed codes in
        /// GetProjection return a member of it. GetDatum searches it before the geographic
        /// catalogue, so when both catalogues hold an entry with matching parameters, the datum of
        /// the projected entry is the one returned.
        /// </summary>
        public static ProjectedSystems Projected { get; private set; } = new ProjectedSystems();

        #endregion

        /// <summary>
        /// Gets its result in one of three ways. A listed code with a catalogue member returns that
        /// member. A listed code whose body is a throw raises IndexOutOfRangeException. Any other
        /// code, including zero and negative values, falls to ProjectionInfo.FromEpsgCode, so its
        /// outcome is whatever the library does with it. For example, 26911 returns
        /// Projected.UtmNad1983.NAD1983UTMZone11N, while 26910 is not listed and goes to
        /// FromEpsgCode.
        /// </summary>
        public static ProjectionInfo GetProjection(int epsgCode)
        {
            // C# rejects duplicate case labels at compile time, so each code can appear only once,
            // and the order of the cases never changes which branch runs. Every case ends in
            // return or throw, so no case falls into the next; any new case must also end in one
            // of the two.
            switch (epsgCode)
            {
                // 32611 sits among the geographic datums but returns a projected member, WGS 1984
                // UTM zone 11 north from Projected.UtmWgs1984. Compare 26911 further down, which
                // returns the zone 11 north member of Projected.UtmNad1983 instead.
                case 32611:
                    return Projected.UtmWgs1984.WGS1984UTMZone11N;
                // The 372xx codes that follow resolve to Geographic members spread over several
                // categories: NorthAmerica, Oceans, Africa, Antarctica, Asia and Europe. The
                // category comes from the catalogue's own grouping and not from the number. For
                // example, 37260 lands in NorthAmerica and 37252 in Oceans.
                case 37260:
                    return Geographic.NorthAmerica.AlaskanIslands;
                case 37252:
                    return Geographic.Oceans.AmericanSamoa1962;
                case 37231:
                    return Geographic.Oceans.Anna1Astro1965;
                case 37236:
                    return Geographic.Oceans.Antigua1943;
                case 37237:
                    return Geographic.Oceans.AscensionIsland1958;
                // This is the first case whose only body is throw new IndexOutOfRangeException().
                // Such a code is caught here and never reaches ProjectionInfo.FromEpsgCode in the
                // default branch. The exception type comes from the System namespace imported
                // above and is created without a message argument. A caller that must tell codes
                // apart has to catch it and use the code it passed in. Every throwing case in this
                // switch has this same body.
                case 104000:
                    throw new IndexOutOfRangeException();
                case 37214:
                    return Geographic.Oceans.AstronomicalStation1952;
                case 37208:
                    return Geographic.Africa.AyabelleLighthouse;
                case 104112:
                    throw new IndexOutOfRangeException();
                case 37212:
                    return Geographic.Oceans.AstroBeaconE1945;
                case 37215:
                    return Geographic.Oceans.BellevueIGN;
                // 4217 and 4017 are four-digit codes among the five- and six-digit ones. They
                // return Geographic.Europe.Bern1898 and
                // Geographic.SpheroidBased.Everestdefinition1975. The other four-digit codes
                // listed, 4305 and 4812, throw instead.
                case 4217:
                    return Geographic.Europe.Bern1898;
                case 37209:
                    return Geographic.Africa.Bissau;
                case 37253:
                    return Geographic.Antarctica.CampAreaAstro;
                case 37216:
                    return Geographic.Oceans.CantonAstro1966;
                case 37239:
                    return Geographic.NorthAmerica.CapeCanaveral;
                case 37223:
                    return Geographic.Africa.Carthagedegrees;
                case 37217:
                    return Geographic.Oceans.ChathamIslandAstro1971;
                case 37210:
                    return Geographic.Africa.Dabola;
                // 104105 and 104106 return two different Lisbon entries from Geographic.Europe,
                // one Bessel and one Hayford. The projected NationalGrids members with Lisboa in
                // their names are reached through separate codes, 102163 to 102165, so a caller
                // needs a different code for each form.
                case 104105:
                    return Geographic.Europe.DatumLisboaBessel;
                case 104106:
                    return Geographic.Europe.DatumLisboaHayford;
                case 37254:
                    return Geographic.Antarctica.DeceptionIsland;
                case 37218:
                    return Geographic.Oceans.DOS1968;
                case 37238:
                    return Geographic.Oceans.AstroDOS714;
                case 37219:
                    return Geographic.Oceans.EasterIsland1967;
                case 104101:
                    return Geographic.Europe.Estonia1937;
                case 37201:
                    return Geographic.Europe.European1979;
                case 37202:
                    return Geographic.Asia.EverestBangladesh;
                case 4017:
                    return Geographic.SpheroidBased.Everestdefinition1975;
                case 37203:
                    return Geographic.Asia.EverestIndiaandNepal;
                // The 370xx codes 37001 to 37008 split as follows. 37002 to 37005 go to
                // Geographic.SpheroidBased, 37006 goes to Geographic.Asia and 37001 to
                // Geographic.World.WGS1966. 37007 and 37008 throw.
                case 37006:
                    return Geographic.Asia.EverestModified;
                case 37002:
                    return Geographic.SpheroidBased.Fischer1960;
                case 37003:
                    return Geographic.SpheroidBased.Fischer1968;
                case 37004:
                    return Geographic.SpheroidBased.Fischermodified;
                case 37240:
                    return Geographic.Oceans.FortThomas1955;
                case 37232:
                    return Geographic.Oceans.Gan1970;
                case 37241:
                    return Geographic.Oceans.GraciosaBaseSW1948;
                case 37220:
                    return Geographic.Oceans.Guam1963;
                case 37255:
                    return Geographic.Asia.GunungSegara;
                case 37221:
                    return Geographic.Oceans.GUX1Astro;
                case 104102:
                    return Geographic.Europe.Hermannskogel;
                case 37204:
                    return Geographic.Europe.Hjorsey1955;
                case 37205:
                    return Geographic.Asia.HongKong1963;
                case 104104:
                    return Geographic.Asia.HongKong1980;
                case 37005:
                    return Geographic.SpheroidBased.Hough1960;
                case 37256:
                    return Geographic.Asia.Indian1960;
                case 37242:
                    return Geographic.Oceans.ISTS061Astro1968;
                case 37233:
                    return Geographic.Oceans.ISTS073Astro1969;
                // 104111 returns Geographic.Oceans.Majuro although it is placed among 372xx codes.
                // Of the 1041xx geographic codes listed, 104101 to 104106, 104108 and 104111
                // return members. 104107, 104109, 104110, 104112 and 104113 throw, as does 104000.
                case 104111:
                    return Geographic.Oceans.Majuro;
                case 37222:
                    return Geographic.Oceans.JohnstonIsland1961;
                case 37234:
                    return Geographic.Oceans.KerguelenIsland1949;
                case 37259:
                    return Geographic.Oceans.KusaieAstro1951;
                case 37243:
                    return Geographic.Oceans.LC5Astro1961;
                case 104113:
                    throw new IndexOutOfRangeException();
                case 104261:
                    return Geographic.Africa.Merchichdegrees;
                case 37224:
                    return Geographic.Oceans.MidwayAstro1961;
                case 37244:
                    throw new IndexOutOfRangeException();
                case 104269:
                    throw new IndexOutOfRangeException();
                // 104108 resolves to Geographic.Australia.NZGD2000, the only member of the
                // Australia category that this switch uses.
                case 104108:
                    return Geographic.Australia.NZGD2000;
                case 37245:
                    return Geographic.Oceans.ObservMeteorologico1939;
                case 37225:
                    throw new IndexOutOfRangeException();
                case 37206:
                    return Geographic.Asia.Oman;
                case 37246:
                    return Geographic.Oceans.PicodeLasNieves;
                case 37226:
                    return Geographic.Oceans.PitcairnAstro1967;
                case 104109:
                    throw new IndexOutOfRangeException();
                case 37211:
                    return Geographic.Africa.Point58;
                case 37247:
                    return Geographic.Oceans.PortoSanto1936;
                case 37248:
                    throw new IndexOutOfRangeException();
                case 104110:
                    throw new IndexOutOfRangeException();
                case 37235:
                    return Geographic.Oceans.Reunion;
                case 104107:
                    throw new IndexOutOfRangeException();
                // 37257 returns Geographic.Europe.S42Hungary, while the next code, 37258, throws.
                // Neighbouring codes are not grouped by outcome, so each code's case must be read
                // on its own before relying on it.
                case 37257:
                    return Geographic.Europe.S42Hungary;
                case 37227:
                    return Geographic.Oceans.SantoDOS1965;
                case 37249:
                    return Geographic.Oceans.SaoBraz;
                case 37250:
                    return Geographic.Oceans.SelvagemGrande1938;
                case 104103:
                    return Geographic.Africa.SierraLeone1960;
                case 37207:
                    return Geographic.Asia.SouthAsiaSingapore;
                case 37008:
                    throw new IndexOutOfRangeException();
                case 37258:
                    throw new IndexOutOfRangeException();
                case 37213:
                    return Geographic.Oceans.TernIslandAstro1961;
                case 37251:
                    return Geographic.Oceans.TristanAstro1968;
                case 37228:
                    return Geographic.Oceans.VitiLevu1916;
                case 104304:
                    return Geographic.Africa.Voirol1875degrees;
                case 4305:
                    throw new IndexOutOfRangeException();
                case 104305:
                    return Geographic.Africa.VoirolUnifie1960degrees;
                case 4812:
                    throw new IndexOutOfRangeException();
                case 37229:
                    return Geographic.Oceans.WakeEniwetok1960;
                case 37230:
                    return Geographic.Oceans.WakeIslandAstro1952;
                case 37007:
                    throw new IndexOutOfRangeException();
                // 37001 ends the geographic part of the switch. From 102022 to the end, every
                // returning case reads from Projected; 32611 at the top is the only earlier case
                // that does.
                case 37001:
                    return Geographic.World.WGS1966;
                // The continental projections use codes between 102001 and 102033. For example,
                // 102022, 102023 and 102024 give the Albers equal-area, equidistant and Lambert
                // conformal conic members for Africa, and 102011 gives the sinusoidal one.
                case 102022:
                    return Projected.Africa.AfricaAlbersEqualAreaConic;
                case 102023:
                    return Projected.Africa.AfricaEquidistantConic;
                case 102024:
                    return Projected.Africa.AfricaLambertConformalConic;
                case 102011:
                    return Projected.Africa.AfricaSinusoidal;
                case 102170:
                    throw new IndexOutOfRangeException();
                // 102006 and 102007 return the Alaska and Hawaii Albers members from
                // Projected.NorthAmerica. The contiguous-USA members come further down, as 102003
                // Albers, 102005 equidistant and 102004 Lambert.
                case 102006:
                    return Projected.NorthAmerica.AlaskaAlbersEqualAreaConic;
                // 65062 throws. Nearby codes behave differently: 65061 later returns the NAD1927
                // Guam state-plane member, 65161 returns the NAD1983 Guam member, and 65163
                // throws.
                case 65062:
                    throw new IndexOutOfRangeException();
                case 102012:
                    return Projected.Asia.AsiaLambertConformalConic;
                case 102025:
                    return Projected.Asia.AsiaNorthAlbersEqualAreaConic;
                case 102026:
                    return Projected.Asia.AsiaNorthEquidistantConic;
                case 102027:
                    return Projected.Asia.AsiaNorthLambertConformalConic;
                case 102028:
                    return Projected.Asia.AsiaSouthAlbersEqualAreaConic;
                case 102029:
                    return Projected.Asia.AsiaSouthEquidistantConic;
                case 102030:
                    return Projected.Asia.AsiaSouthLambertConformalConic;
                // 103300 is the only 1033xx code listed, and it returns
                // Projected.NationalGrids.BelgeLambert1972.
                case 103300:
                    return Projected.NationalGrids.BelgeLambert1972;
                case 102001:
                    return Projected.NorthAmerica.CanadaAlbersEqualAreaConic;
                case 102002:
                    return Projected.NorthAmerica.CanadaLambertConformalConic;
                case 102160:
                    return Projected.NationalGrids.Datum73HayfordGaussIGeoE;
                case 102161:
                    return Projected.NationalGrids.Datum73HayfordGaussIPCC;
                case 102013:
                    return Projected.Europe.EuropeAlbersEqualAreaConic;
                case 102031:
                    return Projected.Europe.EuropeEquidistantConic;
                case 102014:
                    return Projected.Europe.EuropeLambertConformalConic;
                case 102172:
                    throw new IndexOutOfRangeException();
                case 102171:
                    throw new IndexOutOfRangeException();
                // The five Germany zones map directly. The last digit of 31491 to 31495 equals the
                // zone number of the returned member, so 31493 gives GermanyZone3.
                case 31491:
                    return Projected.NationalGrids.GermanyZone1;
                case 31492:
                    return Projected.NationalGrids.GermanyZone2;
                case 31493:
                    return Projected.NationalGrids.GermanyZone3;
                case 31494:
                    return Projected.NationalGrids.GermanyZone4;
                case 31495:
                    return Projected.NationalGrids.GermanyZone5;
                case 102007:
                    return Projected.NorthAmerica.HawaiiAlbersEqualAreaConic;
                case 102140:
                    return Projected.NationalGrids.HongKong1980Grid;
                case 102163:
                    return Projected.NationalGrids.LisboaBesselBonne;
                case 102164:
                    return Projected.NationalGrids.LisboaHayfordGaussIGeoE;
                case 102165:
                    return Projected.NationalGrids.LisboaHayfordGaussIPCC;
                case 102091:
                    return Projected.NationalGrids.MonteMarioItaly1;
                case 102092:
                    return Projected.NationalGrids.MonteMarioItaly2;
                case 102136:
                    throw new IndexOutOfRangeException();
                case 102137:
                    throw new IndexOutOfRangeException();
                // The eight Norway zones come from Projected.NationalGridsNorway. Subtracting
                // 102100 from 102101 to 102108 gives the zone number in the member name, so 102105
                // returns NGO1948NorwayZone5. The NGO1948 UTM members use separate codes, 102132
                // to 102135, further down.
                case 102101:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone1;
                case 102102:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone2;
                case 102103:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone3;
                case 102104:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone4;
                case 102105:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone5;
                case 102106:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone6;
                case 102107:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone7;
                case 102108:
                    return Projected.NationalGridsNorway.NGO1948NorwayZone8;
                case 102138:
                    throw new IndexOutOfRangeException();
                // 30591 throws, and so does 30592 later. The Algeria cases that do return use
                // 102491, 102591, 102492 and 102592.
                case 30591:
                    throw new IndexOutOfRangeException();
                case 102491:
                    return Projected.NationalGrids.NordAlgerieAnciennedegrees;
                case 102591:
                    return Projected.NationalGrids.NordAlgerie;
                case 102191:
                    return Projected.NationalGrids.NordMarocdegrees;
                case 102008:
                    return Projected.NorthAmerica.NorthAmericaAlbersEqualAreaConic;
                case 102010:
                    return Projected.NorthAmerica.NorthAmericaEquidistantConic;
                case 102009:
                    return Projected.NorthAmerica.NorthAmericaLambertConformalConic;
                // The polar members pair up three codes apart. 102016, 102017 and 102018 give the
                // north-pole azimuthal equidistant, Lambert azimuthal equal-area and stereographic
                // members. 102019, 102020 and 102021 give the matching south-pole ones. The codes
                // placed between them, 102034 to 102037, all throw.
                case 102016:
                    return Projected.Polar.NorthPoleAzimuthalEquidistant;
                case 102034:
                    throw new IndexOutOfRangeException();
                case 102017:
                    return Projected.Polar.NorthPoleLambertAzimuthalEqualArea;
                case 102035:
                    throw new IndexOutOfRangeException();
                case 102018:
                    return Projected.Polar.NorthPoleStereographic;
                case 102583:
                    return Projected.NationalGrids.NTFFranceIIIdegrees;
                case 102582:
                    return Projected.NationalGrids.NTFFranceIIdegrees;
                case 102584:
                    return Projected.NationalGrids.NTFFranceIVdegrees;
                case 102581:
                    return Projected.NationalGrids.NTFFranceIdegrees;
                // Five codes in the 20xxx range throw one after another: 20700, 20002, 20062,
                // 20003 and 20063. None of them is passed to FromEpsgCode.
                case 20700:
                    throw new IndexOutOfRangeException();
                case 20002:
                    throw new IndexOutOfRangeException();
                case 20062:
                    throw new IndexOutOfRangeException();
                case 20003:
                    throw new IndexOutOfRangeException();
                case 20063:
                    throw new IndexOutOfRangeException();
                case 102110:
                    return Projected.NationalGrids.RGF1993Lambert93;
                // The three SJTSK Krovak cases appear in the order 102066, 102065, 102067. They
                // return the FerroKrovakEastNorth, Krovak and KrovakEastNorth members of
                // NationalGrids.
                case 102066:
                    return Projected.NationalGrids.SJTSKFerroKrovakEastNorth;
                case 102065:
                    return Projected.NationalGrids.SJTSKKrovak;
                case 102067:
                    return Projected.NationalGrids.SJTSKKrovakEastNorth;
                case 102193:
                    return Projected.NationalGrids.Saharadegrees;
                case 102033:
                    return Projected.SouthAmerica.SouthAmericaAlbersEqualAreaConic;
                case 102032:
                    return Projected.SouthAmerica.SouthAmericaEquidistantConic;
                case 102015:
                    return Projected.SouthAmerica.SouthAmericaLambertConformalConic;
                case 102019:
                    return Projected.Polar.SouthPoleAzimuthalEquidistant;
                case 102036:
                    throw new IndexOutOfRangeException();
                case 102020:
                    return Projected.Polar.SouthPoleLambertAzimuthalEqualArea;
                case 102037:
                    throw new IndexOutOfRangeException();
                case 102021:
                    return Projected.Polar.SouthPoleStereographic;
                // The 530xx block maps to Projected.WorldSpheroid members whose names end in
                // sphere. The 540xx block repeats it for Projected.World members whose names end
                // in world. In every case shown, adding 1000 to a 530xx code gives the 540xx code
                // of the same-named projection, for example 53017 Behrmannsphere and 54017
                // Behrmannworld. The throwing codes follow the same pairing, such as 53043 and
                // 54043, so a change to one block usually needs the same change in the other.
                case 53043:
                    throw new IndexOutOfRangeException();
                case 53032:
                    throw new IndexOutOfRangeException();
                case 53017:
                    return Projected.WorldSpheroid.Behrmannsphere;
                case 53024:
                    return Projected.WorldSpheroid.Bonnesphere;
                case 53028:
                    throw new IndexOutOfRangeException();
                case 53046:
                    throw new IndexOutOfRangeException();
                case 53034:
                    throw new IndexOutOfRangeException();
                // The Eckert codes count down as the numeral goes up. 53015 is EckertIsphere, and
                // each step down adds one to the numeral, ending with 53010 for EckertVIsphere.
                // 54015 to 54010 do the same for the world members.
                case 53015:
                    return Projected.WorldSpheroid.EckertIsphere;
                case 53014:
                    return Projected.WorldSpheroid.EckertIIsphere;
                case 53013:
                    return Projected.WorldSpheroid.EckertIIIsphere;
                case 53012:
                    return Projected.WorldSpheroid.EckertIVsphere;
                case 53011:
                    return Projected.WorldSpheroid.EckertVsphere;
                case 53010:
                    return Projected.WorldSpheroid.EckertVIsphere;
                case 53027:
                    return Projected.WorldSpheroid.EquidistantConicsphere;
                case 53002:
                    return Projected.WorldSpheroid.EquidistantCylindricalsphere;
                case 53045:
                    throw new IndexOutOfRangeException();
                case 53016:
                    return Projected.WorldSpheroid.GallStereographicsphere;
                case 53044:
                    throw new IndexOutOfRangeException();
                case 53025:
                    throw new IndexOutOfRangeException();
                case 53023:
                    return Projected.WorldSpheroid.Loximuthalsphere;
                case 53004:
                    return Projected.WorldSpheroid.Mercatorsphere;
                case 53003:
                    return Projected.WorldSpheroid.MillerCylindricalsphere;
                case 53009:
                    return Projected.WorldSpheroid.Mollweidesphere;
                case 53001:
                    return Projected.WorldSpheroid.PlateCarreesphere;
                case 53021:
                    return Projected.WorldSpheroid.Polyconicsphere;
                case 53022:
                    return Projected.WorldSpheroid.QuarticAuthalicsphere;
                case 53030:
                    return Projected.WorldSpheroid.Robinsonsphere;
                case 53008:
                    return Projected.WorldSpheroid.Sinusoidalsphere;
                case 53026:
                    throw new IndexOutOfRangeException();
                case 53048:
                    throw new IndexOutOfRangeException();
                case 53031:
                    throw new IndexOutOfRangeException();
                case 53029:
                    return Projected.WorldSpheroid.VanderGrintenIsphere;
                case 53049:
                    throw new IndexOutOfRangeException();
                case 53018:
                    return Projected.WorldSpheroid.WinkelIsphere;
                case 53019:
                    return Projected.WorldSpheroid.WinkelIIsphere;
                case 53042:
                    throw new IndexOutOfRangeException();
                // 30592 throws like 30591. The Sud cases mirror the Nord ones one code higher:
                // 102492, 102592 and 102192 return the Sud members that match 102491, 102591 and
                // 102191.
                case 30592:
                    throw new IndexOutOfRangeException();
                case 102492:
                    return Projected.NationalGrids.SudAlgerieAncienneDegree;
                case 102592:
                    return Projected.NationalGrids.SudAlgeriedegrees;
                case 102192:
                    return Projected.NationalGrids.SudMarocdegrees;
                case 102038:
                    throw new IndexOutOfRangeException();
                // Only two 327xx codes besides 32611 are listed here. 32761 throws, while 32766
                // returns Projected.NationalGrids.WGS1984TM36SE.
                case 32761:
                    throw new IndexOutOfRangeException();
                case 102003:
                    return Projected.NorthAmerica.USAContiguousAlbersEqualAreaConic;
                case 102039:
                    throw new IndexOutOfRangeException();
                case 102005:
                    return Projected.NorthAmerica.USAContiguousEquidistantConic;
                case 102004:
                    return Projected.NorthAmerica.USAContiguousLambertConformalConic;
                // 102194 to 102198 form a consecutive run in which every code throws.
                case 102194:
                    throw new IndexOutOfRangeException();
                case 102195:
                    throw new IndexOutOfRangeException();
                case 102196:
                    throw new IndexOutOfRangeException();
                case 102197:
                    throw new IndexOutOfRangeException();
                case 102198:
                    throw new IndexOutOfRangeException();
                case 32766:
                    return Projected.NationalGrids.WGS1984TM36SE;
                case 54043:
                    throw new IndexOutOfRangeException();
                case 54032:
                    throw new IndexOutOfRangeException();
                case 54017:
                    return Projected.World.Behrmannworld;
                case 54024:
                    return Projected.World.Bonneworld;
                case 54028:
                    throw new IndexOutOfRangeException();
                case 54046:
                    throw new IndexOutOfRangeException();
                case 54034:
                    throw new IndexOutOfRangeException();
                case 54015:
                    return Projected.World.EckertIworld;
                case 54014:
                    return Projected.World.EckertIIworld;
                case 54013:
                    return Projected.World.EckertIIIworld;
                case 54012:
                    return Projected.World.EckertIVworld;
                case 54011:
                    return Projected.World.EckertVworld;
                case 54010:
                    return Projected.World.EckertVIworld;
                case 54027:
                    return Projected.World.EquidistantConicworld;
                case 54002:
                    return Projected.World.EquidistantCylindricalworld;
                case 54045:
                    throw new IndexOutOfRangeException();
                case 54016:
                    return Projected.World.GallStereographicworld;
                case 54044:
                    throw new IndexOutOfRangeException();
                case 54025:
                    throw new IndexOutOfRangeException();
                case 54023:
                    return Projected.World.Loximuthalworld;
                case 54004:
                    return Projected.World.Mercatorworld;
                case 54003:
                    return Projected.World.MillerCylindricalworld;
                case 54009:
                    return Projected.World.Mollweideworld;
                case 54001:
                    return Projected.World.PlateCarreeworld;
                case 54021:
                    return Projected.World.Polyconicworld;
                case 54022:
                    return Projected.World.QuarticAuthalicworld;
                case 54030:
                    return Projected.World.Robinsonworld;
                case 54008:
                    return Projected.World.Sinusoidalworld;
                case 54026:
                    throw new IndexOutOfRangeException();
                case 54048:
                    throw new IndexOutOfRangeException();
                case 54031:
                    throw new IndexOutOfRangeException();
                case 54029:
                    return Projected.World.VanderGrintenIworld;
                case 54049:
                    throw new IndexOutOfRangeException();
                case 54018:
                    return Projected.World.WinkelIworld;
                case 54019:
                    return Projected.World.WinkelIIworld;
                case 54042:
                    throw new IndexOutOfRangeException();
                // 102178 to 102183, and later 102184 to 102190, are consecutive runs that all
                // throw. 102120, 102121 and 102122 also throw, whereas 102123 returns
                // Projected.StatePlaneNad1983.MichiganGeoRef2008.
                case 102178:
                    throw new IndexOutOfRangeException();
                case 102179:
                    throw new IndexOutOfRangeException();
                case 102180:
                    throw new IndexOutOfRangeException();
                case 102181:
                    throw new IndexOutOfRangeException();
                case 102182:
                    throw new IndexOutOfRangeException();
                case 102183:
                    throw new IndexOutOfRangeException();
                case 102120:
                    throw new IndexOutOfRangeException();
                case 102122:
                    throw new IndexOutOfRangeException();
                // 65061 returns the NAD1927 Guam member, while 65062 near the top throws. The
                // NAD1983 Guam member is reached by 65161, and the member with the Feet suffix by
                // 102766.
                case 65061:
                    return Projected.StatePlaneNad1927.NAD1927StatePlaneGuamFIPS5400;
                // The run 26761 to 26765 and the codes 26788, 26789 and 26790 all throw, as do
                // 32059 and 32060 below. 26911, placed among them, returns NAD1983 UTM zone 11
                // north.
                case 26761:
                    throw new IndexOutOfRangeException();
                case 26762:
                    throw new IndexOutOfRangeException();
                case 26763:
                    throw new IndexOutOfRangeException();
                case 26764:
                    throw new IndexOutOfRangeException();
                case 26765:
                    throw new IndexOutOfRangeException();
                case 26789:
                    throw new IndexOutOfRangeException();
                case 26911:
                    return Projected.UtmNad1983.NAD1983UTMZone11N;
                case 26788:
                    throw new IndexOutOfRangeException();
                case 26790:
                    throw new IndexOutOfRangeException();
                case 32059:
                    throw new IndexOutOfRangeException();
                case 32060:
                    throw new IndexOutOfRangeException();
                case 102184:
                    throw new IndexOutOfRangeException();
                case 102185:
                    throw new IndexOutOfRangeException();
                case 102186:
                    throw new IndexOutOfRangeException();
                case 102187:
                    throw new IndexOutOfRangeException();
                case 102188:
                    throw new IndexOutOfRangeException();
                case 102189:
                    throw new IndexOutOfRangeException();
                case 102190:
                    throw new IndexOutOfRangeException();
                case 102201:
                    throw new IndexOutOfRangeException();
                // The NAD1983 HARN state-plane members use codes 102229 to 102361, and the NAD1983
                // Feet members use 102629 to 102766. Wherever both groups hold a zone, the Feet
                // code is the HARN code plus 400. For example, AlabamaEast is 102229 and 102629,
                // and PRVirginIslands is 102361 and 102761. The pattern also holds for the
                // throwing pair 102363 and 102763. The Feet group also has zones with no HARN
                // case, such as Alaska, Iowa and Pennsylvania.
                case 102229:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneAlabamaEastFIPS0101;
                case 102230:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneAlabamaWestFIPS0102;
                case 102249:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneArizonaCentralFIPS0202;
                case 102248:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneArizonaEastFIPS0201;
                case 102250:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneArizonaWestFIPS0203;
                case 102251:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneArkansasNorthFIPS0301;
                case 102252:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneArkansasSouthFIPS0302;
                case 102243:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaIIIFIPS0403;
                case 102242:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaIIFIPS0402;
                case 102244:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaIVFIPS0404;
                case 102241:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaIFIPS0401;
                case 102246:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaVIFIPS0406;
                case 102245:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneCaliforniaVFIPS0405;
                case 102254:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneColoradoCentralFIPS0502;
                case 102253:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneColoradoNorthFIPS0501;
                case 102255:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneColoradoSouthFIPS0503;
                case 102256:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneConnecticutFIPS0600;
                case 102257:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneDelawareFIPS0700;
                case 102258:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneFloridaEastFIPS0901;
                case 102260:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneFloridaNorthFIPS0903;
                case 102259:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneFloridaWestFIPS0902;
                case 102266:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneGeorgiaEastFIPS1001;
                case 102267:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneGeorgiaWestFIPS1002;
                // The Hawaii zones 1 to 5 use 102261 to 102265. The code minus 102260 gives the
                // zone number in the returned member.
                case 102261:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneHawaii1FIPS5101;
                case 102262:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneHawaii2FIPS5102;
                case 102263:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneHawaii3FIPS5103;
                case 102264:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneHawaii4FIPS5104;
                case 102265:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneHawaii5FIPS5105;
                case 102269:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIdahoCentralFIPS1102;
                case 102268:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIdahoEastFIPS1101;
                case 102270:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIdahoWestFIPS1103;
                case 102271:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIllinoisEastFIPS1201;
                case 102272:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIllinoisWestFIPS1202;
                case 102273:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIndianaEastFIPS1301;
                case 102274:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneIndianaWestFIPS1302;
                case 102277:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneKansasNorthFIPS1501;
                case 102278:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneKansasSouthFIPS1502;
                // 102363 throws even though the HARN codes around it return members. Its Feet
                // counterpart, 102763 (the HARN code plus 400), also throws further down, next to
                // 65163.
                case 102363:
                    throw new IndexOutOfRangeException();
                case 102279:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneKentuckyNorthFIPS1601;
                case 102280:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneKentuckySouthFIPS1602;
                case 102281:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneLouisianaNorthFIPS1701;
                case 102282:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneLouisianaSouthFIPS1702;
                case 102283:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMaineEastFIPS1801;
                case 102284:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMaineWestFIPS1802;
                case 102285:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMarylandFIPS1900;
                case 102287:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMassachusettsIslandFIPS2002;
                case 102286:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMassachusettsMainlandFIPS2001;
                case 102289:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMichiganCentralFIPS2112;
                case 102288:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMichiganNorthFIPS2111;
                case 102290:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMichiganSouthFIPS2113;
                case 102292:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMinnesotaCentralFIPS2202;
                case 102291:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMinnesotaNorthFIPS2201;
                case 102293:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMinnesotaSouthFIPS2203;
                case 102294:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMississippiEastFIPS2301;
                case 102295:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMississippiWestFIPS2302;
                case 102297:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMissouriCentralFIPS2402;
                case 102296:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMissouriEastFIPS2401;
                case 102298:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMissouriWestFIPS2403;
                case 102300:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneMontanaFIPS2500;
                case 102304:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNebraskaFIPS2600;
                case 102308:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNevadaCentralFIPS2702;
                case 102307:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNevadaEastFIPS2701;
                case 102309:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNevadaWestFIPS2703;
                case 102310:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewHampshireFIPS2800;
                case 102311:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewJerseyFIPS2900;
                case 102313:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewMexicoCentralFIPS3002;
                case 102312:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewMexicoEastFIPS3001;
                case 102314:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewMexicoWestFIPS3003;
                case 102316:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewYorkCentralFIPS3102;
                case 102315:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewYorkEastFIPS3101;
                case 102318:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewYorkLongIslandFIPS3104;
                case 102317:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNewYorkWestFIPS3103;
                case 102320:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNorthDakotaNorthFIPS3301;
                case 102321:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneNorthDakotaSouthFIPS3302;
                case 102322:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOhioNorthFIPS3401;
                case 102323:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOhioSouthFIPS3402;
                case 102324:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOklahomaNorthFIPS3501;
                case 102325:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOklahomaSouthFIPS3502;
                case 102326:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOregonNorthFIPS3601;
                case 102327:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneOregonSouthFIPS3602;
                case 102361:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlanePRVirginIslandsFIPS5200;
                case 102330:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneRhodeIslandFIPS3800;
                case 102334:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneSouthDakotaNorthFIPS4001;
                case 102335:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneSouthDakotaSouthFIPS4002;
                case 102336:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTennesseeFIPS4100;
                case 102339:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTexasCentralFIPS4203;
                case 102338:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTexasNorthCentralFIPS4202;
                case 102337:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTexasNorthFIPS4201;
                case 102340:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTexasSouthCentralFIPS4204;
                case 102341:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneTexasSouthFIPS4205;
                case 102343:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneUtahCentralFIPS4302;
                case 102342:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneUtahNorthFIPS4301;
                case 102344:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneUtahSouthFIPS4303;
                case 102345:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneVermontFIPS4400;
                case 102346:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneVirginiaNorthFIPS4501;
                case 102347:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneVirginiaSouthFIPS4502;
                case 102348:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWashingtonNorthFIPS4601;
                case 102349:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWashingtonSouthFIPS4602;
                case 102350:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWestVirginiaNorthFIPS4701;
                case 102351:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWestVirginiaSouthFIPS4702;
                case 102353:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWisconsinCentralFIPS4802;
                case 102352:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWisconsinNorthFIPS4801;
                case 102354:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWisconsinSouthFIPS4803;
                // The Wyoming cases are listed as ECFIPS4902 at 102356, East 102355, WCFIPS4903
                // 102357 and West 102358. In numeric order that is 102355 East, 102356 EC, 102357
                // WC and 102358 West.
                case 102356:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWyomingECFIPS4902;
                case 102355:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWyomingEastFIPS4901;
                case 102357:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWyomingWCFIPS4903;
                case 102358:
                    return Projected.StatePlaneNad1983Harn.NAD1983HARNStatePlaneWyomingWestFIPS4904;
                case 102121:
                    throw new IndexOutOfRangeException();
                // 102123 and 65161 are the only cases that return from
                // Projected.StatePlaneNad1983. Both sit among the Feet cases but return members of
                // the category without the Feet suffix.
                case 102123:
                    return Projected.StatePlaneNad1983.MichiganGeoRef2008;
                case 102629:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlabamaEastFIPS0101Feet;
                case 102630:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlabamaWestFIPS0102Feet;
                // The ten Alaska zones use 102631 to 102640. Zone 10 (102640) is listed before
                // zone 1, and the code minus 102630 gives the zone number in each returned member.
                case 102640:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska10FIPS5010Feet;
                case 102631:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska1FIPS5001Feet;
                case 102632:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska2FIPS5002Feet;
                case 102633:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska3FIPS5003Feet;
                case 102634:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska4FIPS5004Feet;
                case 102635:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska5FIPS5005Feet;
                case 102636:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska6FIPS5006Feet;
                case 102637:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska7FIPS5007Feet;
                case 102638:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska8FIPS5008Feet;
                case 102639:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneAlaska9FIPS5009Feet;
                case 102649:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneArizonaCentralFIPS0202Feet;
                case 102648:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneArizonaEastFIPS0201Feet;
                case 102650:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneArizonaWestFIPS0203Feet;
                case 102651:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneArkansasNorthFIPS0301Feet;
                case 102652:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneArkansasSouthFIPS0302Feet;
                case 102643:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaIIIFIPS0403Feet;
                case 102642:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaIIFIPS0402Feet;
                case 102644:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaIVFIPS0404Feet;
                case 102641:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaIFIPS0401Feet;
                case 102646:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaVIFIPS0406Feet;
                case 102645:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneCaliforniaVFIPS0405Feet;
                case 102654:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneColoradoCentralFIPS0502Feet;
                case 102653:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneColoradoNorthFIPS0501Feet;
                case 102655:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneColoradoSouthFIPS0503Feet;
                case 102656:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneConnecticutFIPS0600Feet;
                case 102657:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneDelawareFIPS0700Feet;
                case 102658:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneFloridaEastFIPS0901Feet;
                case 102660:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneFloridaNorthFIPS0903Feet;
                case 102659:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneFloridaWestFIPS0902Feet;
                case 102666:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneGeorgiaEastFIPS1001Feet;
                case 102667:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneGeorgiaWestFIPS1002Feet;
                case 65161:
                    return Projected.StatePlaneNad1983.NAD1983StatePlaneGuamFIPS5400;
                case 102766:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneGuamFIPS5400Feet;
                case 102661:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneHawaii1FIPS5101Feet;
                case 102662:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneHawaii2FIPS5102Feet;
                case 102663:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneHawaii3FIPS5103Feet;
                case 102664:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneHawaii4FIPS5104Feet;
                case 102665:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneHawaii5FIPS5105Feet;
                case 102669:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIdahoCentralFIPS1102Feet;
                case 102668:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIdahoEastFIPS1101Feet;
                case 102670:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIdahoWestFIPS1103Feet;
                case 102671:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIllinoisEastFIPS1201Feet;
                case 102672:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIllinoisWestFIPS1202Feet;
                case 102673:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIndianaEastFIPS1301Feet;
                case 102674:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIndianaWestFIPS1302Feet;
                // Iowa, 102675 and 102676, appears only in the Feet group. 102275 and 102276 have
                // no case, so they fall to FromEpsgCode.
                case 102675:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIowaNorthFIPS1401Feet;
                case 102676:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneIowaSouthFIPS1402Feet;
                case 102677:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneKansasNorthFIPS1501Feet;
                case 102678:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneKansasSouthFIPS1502Feet;
                case 65163:
                    throw new IndexOutOfRangeException();
                case 102763:
                    throw new IndexOutOfRangeException();
                case 102679:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneKentuckyNorthFIPS1601Feet;
                case 102680:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneKentuckySouthFIPS1602Feet;
                case 102681:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneLouisianaNorthFIPS1701Feet;
                case 102682:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneLouisianaSouthFIPS1702Feet;
                case 102683:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMaineEastFIPS1801Feet;
                case 102684:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMaineWestFIPS1802Feet;
                case 102685:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMarylandFIPS1900Feet;
                case 102687:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMassachusettsIslandFIPS2002Feet;
                case 102686:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMassachusettsMainlandFIPS2001Feet;
                case 102689:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMichiganCentralFIPS2112Feet;
                case 102688:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMichiganNorthFIPS2111Feet;
                case 102690:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMichiganSouthFIPS2113Feet;
                case 102692:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMinnesotaCentralFIPS2202Feet;
                case 102691:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMinnesotaNorthFIPS2201Feet;
                case 102693:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMinnesotaSouthFIPS2203Feet;
                case 102694:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMississippiEastFIPS2301Feet;
                case 102695:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMississippiWestFIPS2302Feet;
                case 102697:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMissouriCentralFIPS2402Feet;
                case 102696:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMissouriEastFIPS2401Feet;
                case 102698:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMissouriWestFIPS2403Feet;
                case 102700:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneMontanaFIPS2500Feet;
                case 102704:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNebraskaFIPS2600Feet;
                case 102708:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNevadaCentralFIPS2702Feet;
                case 102707:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNevadaEastFIPS2701Feet;
                case 102709:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNevadaWestFIPS2703Feet;
                case 102710:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewHampshireFIPS2800Feet;
                case 102711:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewJerseyFIPS2900Feet;
                case 102713:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewMexicoCentralFIPS3002Feet;
                case 102712:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewMexicoEastFIPS3001Feet;
                case 102714:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewMexicoWestFIPS3003Feet;
                case 102716:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewYorkCentralFIPS3102Feet;
                case 102715:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewYorkEastFIPS3101Feet;
                case 102718:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewYorkLongIslandFIPS3104Feet;
                case 102717:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNewYorkWestFIPS3103Feet;
                case 102719:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNorthCarolinaFIPS3200Feet;
                case 102720:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNorthDakotaNorthFIPS3301Feet;
                case 102721:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneNorthDakotaSouthFIPS3302Feet;
                case 102722:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOhioNorthFIPS3401Feet;
                case 102723:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOhioSouthFIPS3402Feet;
                case 102724:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOklahomaNorthFIPS3501Feet;
                case 102725:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOklahomaSouthFIPS3502Feet;
                case 102726:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOregonNorthFIPS3601Feet;
                case 102727:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneOregonSouthFIPS3602Feet;
                case 102728:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlanePennsylvaniaNorthFIPS3701Feet;
                case 102729:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlanePennsylvaniaSouthFIPS3702Feet;
                case 102761:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlanePRVirginIslandsFIPS5200Feet;
                case 102730:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneRhodeIslandFIPS3800Feet;
                case 102733:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneSouthCarolinaFIPS3900Feet;
                case 102734:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneSouthDakotaNorthFIPS4001Feet;
                case 102735:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneSouthDakotaSouthFIPS4002Feet;
                case 102736:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTennesseeFIPS4100Feet;
                case 102739:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTexasCentralFIPS4203Feet;
                case 102738:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTexasNorthCentralFIPS4202Feet;
                case 102737:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTexasNorthFIPS4201Feet;
                case 102740:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTexasSouthCentralFIPS4204Feet;
                case 102741:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneTexasSouthFIPS4205Feet;
                case 102743:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneUtahCentralFIPS4302Feet;
                case 102742:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneUtahNorthFIPS4301Feet;
                case 102744:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneUtahSouthFIPS4303Feet;
                case 102745:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneVermontFIPS4400Feet;
                case 102746:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneVirginiaNorthFIPS4501Feet;
                case 102747:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneVirginiaSouthFIPS4502Feet;
                case 102748:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWashingtonNorthFIPS4601Feet;
                case 102749:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWashingtonSouthFIPS4602Feet;
                case 102750:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWestVirginiaNorthFIPS4701Feet;
                case 102751:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWestVirginiaSouthFIPS4702Feet;
                case 102753:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWisconsinCentralFIPS4802Feet;
                case 102752:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWisconsinNorthFIPS4801Feet;
                case 102754:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWisconsinSouthFIPS4803Feet;
                case 102756:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWyomingEastCentralFIPS4902Feet;
                case 102755:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWyomingEastFIPS4901Feet;
                case 102757:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWyomingWestCentralFIPS4903Feet;
                case 102758:
                    return Projected.StatePlaneNad1983Feet.NAD1983StatePlaneWyomingWestFIPS4904Feet;
                // From 102162 to 27040, the last explicit case, every returning case reads from
                // Projected.UtmOther.
                case 102162:
                    return Projected.UtmOther.GraciosaBaseSW1948UTMZone26N;
                // 102141 and 102142 give Hong Kong 1980 UTM zones 49N and 50N. The geographic Hong
                // Kong 1980 member is 104104, and the national grid member is 102140.
                case 102141:
                    return Projected.UtmOther.HongKong1980UTMZone49N;
                case 102142:
                    return Projected.UtmOther.HongKong1980UTMZone50N;
                case 24721:
                    throw new IndexOutOfRangeException();
                case 102200:
                    throw new IndexOutOfRangeException();
                // The NGO1948 UTM zones follow the code minus 102100: 102132 returns zone 32N, and
                // so on up to 102135 for zone 35N.
                case 102132:
                    return Projected.UtmOther.NGO1948UTMZone32N;
                case 102133:
                    return Projected.UtmOther.NGO1948UTMZone33N;
                case 102134:
                    return Projected.UtmOther.NGO1948UTMZone34N;
                case 102135:
                    return Projected.UtmOther.NGO1948UTMZone35N;
                case 102166:
                    return Projected.UtmOther.ObservMeteorologico1939UTMZone25N;
                // The Old Hawaiian UTM zones 4N and 5N are 102114 and 102115, so the code minus
                // 102110 gives the zone.
                case 102114:
                    return Projected.UtmOther.OldHawaiianUTMZone4N;
                case 102115:
                    return Projected.UtmOther.OldHawaiianUTMZone5N;
                case 102167:
                    return Projected.UtmOther.PortoSanto1936UTMZone28N;
                case 102168:
                    return Projected.UtmOther.SaoBrazUTMZone26N;
                case 102169:
                    return Projected.UtmOther.SelvagemGrande1938UTMZone28N;
                // 31917 to 31922 form a consecutive run in which every code throws.
                case 31917:
                    throw new IndexOutOfRangeException();
                case 31918:
                    throw new IndexOutOfRangeException();
                case 31919:
                    throw new IndexOutOfRangeException();
                case 31920:
                    throw new IndexOutOfRangeException();
                case 31921:
                    throw new IndexOutOfRangeException();
                case 31922:
                    throw new IndexOutOfRangeException();
                // The Tokyo UTM zones 51N to 56N are 102151 to 102156, and the code minus 102100
                // gives the zone number. For example, 102154 returns TokyoUTMZone54N.
                case 102151:
                    return Projected.UtmOther.TokyoUTMZone51N;
                case 102152:
                    return Projected.UtmOther.TokyoUTMZone52N;
                case 102153:
                    return Projected.UtmOther.TokyoUTMZone53N;
                case 102154:
                    return Projected.UtmOther.TokyoUTMZone54N;
                case 102155:
                    return Projected.UtmOther.TokyoUTMZone55N;
                case 102156:
                    return Projected.UtmOther.TokyoUTMZone56N;
                case 27040:
                    return Projected.UtmOther.Nahrwan1967UTMZone40N;
                // Every code without a case is passed unchanged to ProjectionInfo.FromEpsgCode,
                // and listed codes never reach it. A case here therefore overrides the library's
                // own lookup for that number. Removing a throwing case would change that code's
                // result from an exception to whatever the library returns.
                default:
                    return ProjectionInfo.FromEpsgCode(epsgCode);
            }
        }
        
        /// <summary>
        /// Get datum for the specified <see cref="ProjectionInfo"/>
        /// </summary>
        public static Datum GetDatum(ProjectionInfo info)
        {
            // Walks every category of Projected by name and every entry in it, calling Matches on
            // each one. The first hit ends the whole method, so later entries are never examined.
            // Within a catalogue, the search order is the order in which Names yields the names.
            foreach (var name in Projected.Names)
            {
                // GetCategory turns the category name into the object whose Names and
                // GetProjection expose that category's individual entries.
                var category = Projected.GetCategory(name);
                foreach (var prj in category.Names)
                {
                    // Each entry is fetched by name as a ProjectionInfo so that Matches can
                    // compare it field by field with info.
                    var test = category.GetProjection(prj);
                    // The null-name test runs first, and && short-circuits, so an entry whose
                    // datum has no name never reaches Matches and is never returned. The method
                    // returns the matching entry's own Datum, not info's. Matches reads info1.Phi0
                    // before anything else, so a null info throws NullReferenceException at the
                    // first named entry.
                    if (test.GeographicInfo.Datum.Name != null && Matches(info, test))
                        return test.GeographicInfo.Datum;
                }
            }
            // Reached only when no projected entry matched. It searches the geographic catalogue
            // the same way, category by category and entry by entry, and returns on the first
            // named match.
            foreach (var name in Geographic.Names)
            {
                var category = Geographic.GetCategory(name);
                // Each geographic entry is fetched by name through its category, just as the
                // projected loop does, before being compared.
                foreach (var geo in category.Names)
                {
                    var test = category.GetProjection(geo);
                    if (test.GeographicInfo.Datum.Name != null && Matches(info, test))
                        return test.GeographicInfo.Datum;
                }
            }

            // Null means no named entry in either catalogue matched, including when the only
            // matches had unnamed datums. Callers must check for null before reading members of
            // the result such as Name.
            return null;
        }

        /// <summary>
        /// Determine if the specified <see cref="ProjectionInfo"/> matches the other specified <see cref="ProjectionInfo"/>.
        /// </summary>
        private static bool Matches(ProjectionInfo info1, ProjectionInfo info2)
        {
            // Checks the projection parameters first, then the datum type, then the spheroid
            // radii, and returns false at the first difference. Each comparison uses exact !=, so
            // two values that differ only slightly do not match. For example, false eastings of
            // 500000 and 500000.0000001 give false.
            if (info1.Phi0 != info2.Phi0)
                return false;
            if (info1.Phi1 != info2.Phi1)
                return false;
            if (info1.Phi2 != info2.Phi2)
                return false;
            if (info1.CentralMeridian != info2.CentralMeridian)
                return false;
            if (info1.Lam0 != info2.Lam0)
                return false;
            if (info1.FalseEasting != info2.FalseEasting)
                return false;
            if (info1.FalseNorthing != info2.FalseNorthing)
                return false;
            // The datum types must be equal before the WGS84 shortcut below. Reaching that
            // shortcut therefore means both datums are WGS84, not just info1's.
            if (info1.GeographicInfo.Datum.DatumType != info2.GeographicInfo.Datum.DatumType)
                return false;
            // When both datums are WGS84, the spheroid radii are not compared at all. Two WGS84
            // projections whose seven parameters agree match even if their Spheroid values differ.
            if (info1.GeographicInfo.Datum.DatumType == DatumType.WGS84)
                return true;
            // For every other datum type, both the equatorial and the polar radius must be exactly
            // equal. A pair that differs only in polar radius passes this check and returns false
            // at the next one.
            if (info1.GeographicInfo.Datum.Spheroid.EquatorialRadius != info2.GeographicInfo.Datum.Spheroid.EquatorialRadius)
                return false;
            if (info1.GeographicInfo.Datum.Spheroid.PolarRadius != info2.GeographicInfo.Datum.Spheroid.PolarRadius)
                return false;
            // Reached only after the seven projection parameters, the datum type and both spheroid
            // radii have all agreed.
            return true;
        }
    }
}
