/*
 * Stores arrays as binary files, one per Guid, in an Arrays folder under the user's
 * application-data directory, created on first use. A 3-D file holds three Int32 dimension lengths
 * followed by every element, last index changing fastest; Save3D and Load3D write and read that
 * layout, dispatching on the element type T. Only the 3-D operations are implemented. The single
 * instance is created by the static constructor and exposed through IArrayStorage.
 */
using System;
using System.IO;
using GALMETRA.V3D.Backbone.Utility;
using System.Diagnostics;
using  GALMETRA.V3D.Interface;
using System.Collections.Generic;
using IEvent = GALMETRA.V3D.Interface.IEvent;

namespace GALMETRA.V3D.Backbone.Services
{
    public class ArrayStorage : IArrayStorage, IListener
    {
        private static ArrayStorage m_instance;
        public static IArrayStorage Instance
        {
            get { return ArrayStorage.m_instance; }
        }

        private string m_dirName;
        /// <summary>
        /// Built once from the application-data folder plus UnitTest\data\Arrays and cached. If
        /// creating the folder throws, the path is already stored, so later calls return it without
        /// retrying; this call shows the error in a message box and returns an empty string.
        /// </summary>
        private string DirectoryName
        {
            get
            {
                try
                {
                    if (m_dirName == null)
                    {
                        m_dirName = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            "UnitTest", "data", "Arrays");
                        if (!Directory.Exists(m_dirName))
                            Directory.CreateDirectory(m_dirName);
                    }
                    return m_dirName;
                }
                catch (Exception e)
                {
                    System.Windows.Forms.MessageBox.Show(e.StackTrace);
                    return string.Empty;
                }
            }
        }

        static ArrayStorage()
        {
            ArrayStorage.m_instance = new ArrayStorage();
        }

        private Dictionary<Event_Type, BusEventHandler> m_handlers =
            new Dictionary<Event_Type, BusEventHandler>();

        private ArrayStorage()
        {
        }

        #region IArrayStorage Members

        public void Save1D<T>(string path, T[] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public T[] Load1D<T>(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void Save2D<T>(string path, T[,] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public T[,] Load2D<T>(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Holds a lock on this object so concurrent saves do not interleave, and FileMode.Create
        /// truncates any existing file. For a 2×3×4 double array the file is 12 header bytes plus
        /// 24×8 element bytes, 204 bytes in all.
        /// </summary>
        public void Save3D<T>(string path, T[,,] array)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            lock (this)
            {
                using (var fs = new FileStream(path, FileMode.Create))
                {
                    // Writes gather in a 10000-byte buffer and reach the file only when the
                    // buffered stream is flushed or closed.
                    var stream = new BufferedStream(fs, 10000);
                    var writer = new BinaryWriter(stream);
                    writer.Write(array.GetLength(0));
                    writer.Write(array.GetLength(1));
                    writer.Write(array.GetLength(2));

                    // Matching T lets the array be cast to its concrete type so the right
                    // BinaryWriter overload is chosen. foreach over a multi-dimensional array
                    // visits the rightmost index fastest, the order Load3D reads back.
                    if (typeof (T).Equals(typeof (double)))
                    {
                        var arr = array as double[,,];
                        foreach (double item in arr)
                        {
                            writer.Write(item);
                        }
                        // Closing the buffered stream pushes its pending bytes to the file.
                        stream.Close();
                    }
                    else if (typeof (T).Equals(typeof (int)))
                    {
                        var arr = array as int[,,];
                        foreach (int item in arr)
                        {
                            writer.Write(item);
                        }
                        stream.Close();
                    }
                    else if (typeof (T).Equals(typeof (bool)))
                    {
                        var arr = array as bool[,,];
                        foreach (bool item in arr)
                        {
                            writer.Write(item);
                        }
                        stream.Close();
                    }
                    else if (typeof (T).Equals(typeof (float)))
                    {
                        var arr = array as float[,,];
                        foreach (float item in arr)
                        {
                            writer.Write(item);
                        }
                        stream.Close();
                    }
                    else
                    {
                        // The file was already opened with FileMode.Create, so an existing file at
                        // this path is left truncated.
                        throw new ArgumentException(string.Format("Type {0} is not implemented", typeof(T).ToString()));
                    }
                }
            }
            sw.Stop();
            // Elapsed.Seconds is only the seconds part of the TimeSpan, so a 75-second save prints
            // 15.
            Debug.WriteLine(sw.Elapsed.Seconds.ToString());
        }

        /// <summary>
        /// Reads the three lengths, allocates the array and fills it in k, i, j order, matching
        /// Save3D. Only double, int and bool are read; any other T throws ArgumentException after
        /// the header is read.
        /// </summary>
        public T[,,] Load3D<T>(string path)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();

            try
            {
                // The StreamReader is used only for its underlying stream, from which the
                // BinaryReader reads raw bytes. A missing file throws FileNotFoundException and a
                // short file throws EndOfStreamException.
                using (var sr = new StreamReader(path))
                {
                    var reader = new BinaryReader(sr.BaseStream);
                    int[] indices = new[] {
                        reader.ReadInt32(),
                        reader.ReadInt32(),
                        reader.ReadInt32()
                        };

                    // A negative length from a corrupt header makes this allocation throw
                    // OverflowException.
                    T[,,] array = new T[indices[0], indices[1], indices[2]];

                    if (typeof(T).Equals(typeof(double)))
                    {
                        double[,,] arr = array as double[,,];
                        for (int k = 0; k < indices[0]; k++)
                            for (int i = 0; i < indices[1]; i++)
                                for (int j = 0; j < indices[2]; j++)
                                    arr[k, i, j] = reader.ReadDouble();
                    }
                    else if (typeof(T).Equals(typeof(int)))
                    {
                        int[,,] arr = array as int[,,];
                        for (int k = 0; k < indices[0]; k++)
                            for (int i = 0; i < indices[1]; i++)
                                for (int j = 0; j < indices[2]; j++)
                                    arr[k, i, j] = reader.ReadInt32();
                    }
                    else if (typeof(T).Equals(typeof(bool)))
                    {
                        bool[,,] arr = array as bool[,,];
                        for (int k = 0; k < indices[0]; k++)
                            for (int i = 0; i < indices[1]; i++)
                                for (int j = 0; j < indices[2]; j++)
                                    arr[k, i, j] = reader.ReadBoolean();
                    }
                    else
                    {
                        throw new ArgumentException(string.Format("Type {0} is not implemented", typeof(T).ToString()));
                    }
                    return array;
                }
            }
            finally
            {
                // Runs even when reading throws, so the timing line is still written.
                sw.Stop();
                Debug.WriteLine(sw.Elapsed.Seconds.ToString());
            }
        }

        public void Save4D<T>(string path, T[,,,] array)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public T[,,,] Load4D<T>(string path)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        /// <summary>
        /// Joins the storage folder and the id's default 36-character hyphenated form.
        /// ArrayManagerService uses the path for Guid.Empty as its directory file.
        /// </summary>
        public string GetPath(Guid id)
        {
            Guard.ArgumentNotNull(DirectoryName, "m_dirName");
            return GetPath(id, DirectoryName);
        }

        private string GetPath(Guid id, string directory)
        {
            Guard.ArgumentNotNull(directory, "directory");
            return directory + "\\" + id.ToString();
        }

        /// <summary>
        /// File.Delete does not throw when the file does not exist.
        /// </summary>
        public void Remove(Guid arrayId)
        {
            File.Delete(GetPath(arrayId));
        }

        #region IListener Members
        /// <summary>
        /// Looks up a handler by event type; an unknown type fails a debug assertion and rethrows
        /// KeyNotFoundException.
        /// </summary>
        public void Command(IEvent event_arg)
        {
            try
            {
                m_handlers[event_arg.Type](event_arg);
            }
            catch (KeyNotFoundException)
            {
                Debug.Assert(false, string.Format("No handler found for {0} event", event_arg.Type.ToString()));
                throw;
            }
        }
        #endregion
    }
}
