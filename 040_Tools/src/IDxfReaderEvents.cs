using System;

namespace Tools
{
	/// <summary>
	/// What a DXF reader raises while parsing: the layer table, each entity (inserts come as
	/// block-expanded copies) and the end of the file.
	/// </summary>
	public interface IDxfReaderEvents
	{
		event EventHandler<DxfReaderCollectionEventArgs> OnLayersParsed;
		event EventHandler<DxfReaderEventArgs> OnEntityParsed;
		event EventHandler OnCompleted;
	}
}
