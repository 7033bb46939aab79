/*
 * Numbers the application's modules with fixed integer values, so no member has 0 or 4.
 */
namespace GALMETRA.DataManagement.Core;

public enum ZALNEVEXModule {
  Station = 1,
  Query = 2,
  TimeSeries = 3,
  BoreholeLog = 5,
  Map = 6,
  CrossSection = 7,
  _3DScene = 8,
  Reports = 9,
  OnlineSharing = 10,
  Plot = 11,
  Sample = 12,
  Statistics = 13,
  ReportSettings = 14
}
