/*
 * Declares path-based storage that saves and loads generic arrays of one to four dimensions, maps
 * a Guid to its path, and removes a stored array by its id.
 */
using System;

namespace GALMETRA.V3D.Interface
{
    public interface IArrayStorage
    {
        void Save1D<T>(string path, T[] array);
        T[] Load1D<T>(string path);

        void Save2D<T>( string path, T[,] array );
        T[,] Load2D<T>( string path);

        void Save3D<T>( string path, T[,,] array );
        T[,,] Load3D<T>( string path);

        void Save4D<T>( string path, T[,,,] array );
        T[,,,] Load4D<T>( string path);

        string GetPath(Guid id);
        void Remove(Guid arrayId);
    }
}
