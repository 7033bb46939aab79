/*
 * Declares the dual COM contract for coordinate work: file-path settings, creating and editing
 * coordinate systems, building geographic transformations and moving shapes between two systems.
 * Arguments are typed as object so COM clients can pass variants, and results come back through
 * ref parameters. The DispIds and GUID must stay fixed for existing callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Welnenex.CoordUtil
{
	[ComVisible(true), Guid("C5DBEAA2-4263-4cbd-8A29-4F4A3116C830"), InterfaceType(ComInterfaceType.InterfaceIsDual)]
	public interface ICoordUtil
	{
		[DispId(1)] string SystemFile {get; set;}
		[DispId(2)] void NewProjCoord(out int id);
		[DispId(3)] void ModifyProjCoord(int id);
		[DispId(4)] bool EditCoord();
		[DispId(5)] bool ConfigGeoTransformation();
		[DispId(6)] bool ConfigGeoTransForMapLayer(object lyrMap, object csTo);
		[DispId(7)] int CreateGeoTransForTransformation(object csFrom, object csTo, ref object objGeoTrans);
		[DispId(8)] bool TransformShape(object csFrom, object csTo, object objShapeFrom, ref object objShapeTo);
		[DispId(9)] bool TransformShapeWithGeoTrans(object csFrom, object csTo, object geoTrans, object objShapeFrom, ref object objShapeTo);
		[DispId(10)] bool TransformShapes(object csFrom, object csTo, object[] objShapesFrom, ref object[] objShapesTo);
		[DispId(11)] int GetCoordSysUTM(string strDatum, int sZone, bool bNorth);
		[DispId(12)] int CreateNewGeoTransForTransformation(object csFrom, object csTo, ref object objGeoTrans);
        /// <summary>
        /// This member is declared last with the next free DispId, so earlier members keep their
        /// dispatch numbers and, because the interface is dual, their vtable slots.
        /// </summary>
        [DispId(13)]
        string ProjectFile { get; set; }
    }
}
