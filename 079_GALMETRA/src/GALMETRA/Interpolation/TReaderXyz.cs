/*
 * Reads a text file of x, y, value rows into memory on Open, then returns one parsed sample for
 * each GetFirst/GetNext call. Each call updates a running count and an x/y bounding box that the
 * Get* accessors report. Open must run before either reader call, because it fills _lines and is
 * the only method that rewinds to the first line. GetFirst clears the count and bounds but
 * continues from the current line. A false result means end of file, a short line or a parse
 * failure; the reason goes to InterpolatorLogger.
 */
using System;
using System.IO;

namespace GALMETRA.Interpolation
{
    internal class TReaderXyz : TFileReader
    {
        /// <summary>
        /// Stays false until a sample is parsed after GetFirst, so the first sample seeds all four
        /// bounds instead of comparing against stale values.
        /// </summary>
        private bool initialized_minmax;
        private double sample_maxx;
        private double sample_maxy;

        private double sample_minx;
        private double sample_miny;
        /// <summary>
        /// Counts only rows parsed successfully since the last GetFirst.
        /// </summary>
        private int sample_size;
        private string[] _lines;
        private int _lineIndex;

        public override bool Open()
        {
            _lines = File.ReadAllLines(_file_name);
            _lineIndex = 0;
            // Logs the previous value of _active, because the assignment comes after.
            InterpolatorLogger.Instance.Log("TReaderXyz.Open active is set to " + _active);
            _active = true;
            return _active;
        }

        public override void Close()
        {
            _active = false;
        }

        public override bool GetFirst(out double x, out double y, out double value)
        {
            initialized_minmax = false;
            sample_size = 0;
            return GetNext(out x, out y, out value);
        }

        public override bool GetNext(out double x, out double y, out double value)
        {
            // Every false return leaves the outputs as NaN, except a parse failure, which can
            // leave x or y already set.
            x = double.NaN;
            y = double.NaN;
            value = double.NaN;
            if (_lineIndex >= _lines.Length)
            {
                InterpolatorLogger.Instance.Log("_lineIndex (" + _lineIndex.ToString() + ") >= _lines.Length (" + _lines.Length.ToString() + ")" + Environment.NewLine + "_lines:");
                InterpolatorLogger.Instance.Log(string.Join(Environment.NewLine, _lines));
                return false;
            }
            // Runs of tabs and spaces collapse, so "1.5\t2   3.0" gives three fields; any columns
            // after the third are ignored.
            string[] items = _lines[_lineIndex].Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The line is consumed before parsing, so a bad line is skipped rather than retried on
            // the next call.
            _lineIndex += 1;
            if (items.Length >= 3)
            {
                try
                {
                    // Invariant culture means '.' is the decimal separator whatever the machine
                    // locale.
                    x = double.Parse(items[0], System.Globalization.CultureInfo.InvariantCulture);
                    y = double.Parse(items[1], System.Globalization.CultureInfo.InvariantCulture);
                    value = double.Parse(items[2], System.Globalization.CultureInfo.InvariantCulture);

                    // Zero is rejected too, since only positive values have a logarithm; the
                    // exception is caught below and the call returns false.
                    if (_log_int && value <= 0)
                    {
                        throw new InvalidOperationException("Cannot convert negative value to log value.");
                    }
                    if (_log_int)
                    {
                        // Natural logarithm: 1 becomes 0, and 10 becomes about 2.3026.
                        value = Math.Log(value);
                    }

                    if (!initialized_minmax)
                    {
                        sample_minx = x;
                        sample_maxx = x;
                        sample_miny = y;
                        sample_maxy = y;
                        initialized_minmax = true;
                    }
                    else
                    {
                        sample_minx = System.Math.Min(sample_minx, x);
                        sample_maxx = System.Math.Max(sample_maxx, x);
                        sample_miny = System.Math.Min(sample_miny, y);
                        sample_maxy = System.Math.Max(sample_maxy, y);
                    }
                    sample_size += 1;

                    return true;
                }
                catch (Exception e)
                {
                    InterpolatorLogger.Instance.Log(e.Message);
                    return false;
                }
            }
            else
            {
                // A blank line also lands here, so a caller reading until false stops at the first
                // blank or short line.
                InterpolatorLogger.Instance.Log("items.Length < 3) :[" + items.Length.ToString() + "]");
            }

            return false;
        }

        /// <summary>
        /// The bounds are meaningful only after at least one sample; before that they are zero or
        /// left over from an earlier pass.
        /// </summary>
        public override double GetMinx()
        {
            return sample_minx;
        }

        public override double GetMiny()
        {
            return sample_miny;
        }

        public override double GetMaxx()
        {
            return sample_maxx;
        }

        public override double GetMaxy()
        {
            return sample_maxy;
        }

        /// <summary>
        /// The grid size is fixed at -1, because rows carry only points and no grid shape.
        /// </summary>
        public override int GetNx()
        {
            return -1;
        }

        public override int GetNy()
        {
            return -1;
        }

        public override int GetNumSamples()
        {
            return sample_size;
        }
    }
}
