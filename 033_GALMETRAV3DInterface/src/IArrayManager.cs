/*
 * Declares a registry that files arrays under owner Guids, loads and saves them by array Guid in
 * one to four dimensions, and tracks dirty state. Handlers of OnDrop and OnSave receive only the
 * affected array's Guid.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public delegate void ArrayEvent(Guid arrayId);

    public interface IArrayManager
    {
        /// <summary>
        /// The array is passed as object, so its rank and element type are not fixed by this
        /// signature.
        /// </summary>
        void AddArray(Guid ownerId, Guid arrayId, object array);

        void RemoveArray(Guid ownerId, Guid arrayId);

        Guid[] GetOwners();

        Guid[] GetOwners(Guid arrayId);

        Guid[] GetArrays(Guid ownerId);

        Guid[] GetDeletedArrays(Guid ownerId);

        string GetPath(Guid id);

        T[] GetArray1D<T>(Guid arrayId);

        void SaveArray1D<T>(Guid arrayId, T[] array);

        T[,] GetArray2D<T>(Guid arrayId);

        void SaveArray2D<T>(Guid arrayId, T[,] array);

        T[,,] GetArray3D<T>(Guid arrayId);

        void SaveArray3D<T>(Guid arrayId, T[,,] array);

        T[,,,] GetArray4D<T>(Guid arrayId);

        void SaveArray4D<T>(Guid arrayId, T[,,,] array);

        IIsDirty IsDirty { get; }
        void Drop(Guid arrayId);

        void DropAll();

        void ReadDirectory();

        event ArrayEvent OnDrop;

        event ArrayEvent OnSave;
    }
}
