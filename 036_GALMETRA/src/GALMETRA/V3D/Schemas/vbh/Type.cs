/*
 * Defines two XML-serializable enum values whose XML names are bmp and dxf.
 */
namespace GALMETRA.V3D.Schemas.vbh
{
	using System;
	using System.Xml.Serialization;

	[Serializable]
	public enum Type 
	{
		[XmlEnum(Name="bmp")]
		bmp,
		[XmlEnum(Name="dxf")]
		dxf,
	}
}
