/*
 * Forwards grid file output, reset and point evaluation to a replaceable TBiLintImp. With none
 * set, MakeGridFile and Clear do nothing, while GetValueAt throws ArgumentException.
 */
using System;

namespace GALMETRA.Interpolation
{
    public class TBiLint
    {
        TBiLintImp _imp;

        private void SetImplementation(TBiLintImp imp)
        {
            _imp = imp;
        }

        private TBiLintImp GetImplementation()
        {
            return _imp;
        }

        /// <summary>
        /// The implementation can be swapped at any time, and every call reads the current one.
        /// </summary>
        public TBiLintImp Implementation { get => GetImplementation(); set => SetImplementation(value); }

        public void MakeGridFile(String file_name, TFileReader.TFileType grid_file_type = TFileReader.TFileType.ftSurf6Asc, int ncol = 0, int nrow = 0)
        {
            if (_imp != null)
                _imp.MakeGridFile(file_name, grid_file_type, ncol, nrow);
        }

        /// <summary>
        /// Reset gets its default sizes of 0 columns and 0 rows.
        /// </summary>
        public void Clear() {
            if (_imp != null)
                _imp.Reset();
        }

        public Double GetValueAt(Double x, Double y)
        {
            if (_imp != null)
                return _imp.GetValueAt(x, y);
            else
                throw new ArgumentException();
        }

    }
}
