/*
 * Events raised while reading: after a LAYER table, for each top-level entity, and when Read ends.
 */
using System;

namespace Tools
{
	public partial class DxfReader
	{
		public event EventHandler<DxfReaderCollectionEventArgs> OnLayersParsed;
		public event EventHandler<DxfReaderEventArgs> OnEntityParsed;
		public event EventHandler OnCompleted;
	}
}
