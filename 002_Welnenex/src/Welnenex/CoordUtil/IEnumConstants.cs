/*
 * Declares a dual COM interface for listing catalog entries. Each method fills a names array and
 * an ids array through out parameters and returns a bool.
 */
using System;
using System.Runtime.InteropServices;

namespace Welnenex.CoordUtil
{
	[ComVisible(true), Guid("C1EDFA0D-57C2-4d68-B07D-DB3CA4AFD8FD")]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface IEnumConstants
	{
		[DispId(1)] bool EnumMeridians(out string[] vNames, out int[] vIDs);
		[DispId(2)] bool EnumUnits(out string[] vNames, out int[] vIDs);
		[DispId(3)] bool EnumSperoids(out string[] vNames, out int[] vIDs);
		[DispId(4)] bool EnumDatums(out string[] vNames, out int[] vIDs);
		[DispId(5)] bool EnumGeoCoordSys(out string[] vNames, out int[] vIDs);
		[DispId(6)] bool EnumProjCoordSys(out string[] vNames, out int[] vIDs);
		[DispId(7)] bool EnumProjections(out string[] vNames, out int[] vIDs);
		[DispId(8)] bool EnumGeoTransformations(out string[] vNames, out int[] vIDs);
		[DispId(9)] bool EnumMethods(out string[] vNames, out int[] vIDs);
		/// <summary>
		/// Only this method takes an input: nProjectionID selects the projection whose parameters
		/// are listed.
		/// </summary>
		[DispId(10)] bool EnumParameters(int nProjectionID, out string[] vNames, out int[] vIDs);
	}
}
