/*
 * Event arguments that carry DXF reader results, one holding a single DXF_BASE entity and the
 * other a sequence of them, each set once in the constructor.
 */
using System;
using System.Collections.Generic;

namespace Tools {
    public class DxfReaderEventArgs : EventArgs {

        public DxfReaderEventArgs(DxfReader.DXF_BASE entity) {

            Entity = entity;
        }

        public DxfReader.DXF_BASE Entity {

            get;
            private set;
        }
    }

    public class DxfReaderCollectionEventArgs : EventArgs {

        public DxfReaderCollectionEventArgs(IEnumerable<DxfReader.DXF_BASE> entities) {

            // The sequence reference is stored as passed.
            Entities = entities;
        }

        public IEnumerable<DxfReader.DXF_BASE> Entities {

            get;
            private set;
        }
    }
}
