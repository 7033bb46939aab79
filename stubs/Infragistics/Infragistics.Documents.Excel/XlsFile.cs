// Stands in for the Excel 97-2003 (.xls) writer and reader of Infragistics.Documents.Excel: BIFF8
// records (fonts, formats, sheets, NUMBER/LABEL/BOOLERR cells) in a compound file "Workbook" stream.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Infragistics.Documents.Excel
{
    internal static class XlsFile
    {
        const ushort DateXf = 16;
        const uint Free = 0xFFFFFFFF, EndOfChain = 0xFFFFFFFE, FatSect = 0xFFFFFFFD, DifSect = 0xFFFFFFFC;

        /// <summary>
        /// This writer stores only cell values, with five identical Arial fonts, one default style
        /// and one date style; Infragistics also writes the cells' formats, fonts, formulas, column
        /// widths and other sheet settings, none of which exist in this stub.
        /// </summary>
        public static void Write(Workbook workbook, Stream stream)
        {
            var globals = new MemoryStream();
            var g = new BinaryWriter(globals);
            Bof(g, 0x0005);
            Rec(g, 0x0042, w => w.Write((ushort)1200));
            Rec(g, 0x003D, w => { w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)0x3000); w.Write((ushort)0x2000); w.Write((ushort)0x38); w.Write((ushort)0); w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)0x258); });
            for (int i = 0; i < 5; i++)
                Rec(g, 0x0031, w => { w.Write((ushort)200); w.Write((ushort)0); w.Write((ushort)0x7FFF); w.Write((ushort)400); w.Write((ushort)0); w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write((byte)0); w.Write((byte)5); w.Write((byte)0); w.Write(Encoding.ASCII.GetBytes("Arial")); });
            for (int i = 0; i < 15; i++) Xf(g, 0, 0xFFF5, 0);
            Xf(g, 0, 0x0001, 0);
            Xf(g, 22, 0x0001, 0x04);
            Rec(g, 0x0293, w => { w.Write((ushort)0x8000); w.Write((byte)0); w.Write((byte)0xFF); });
            var sheetPositions = new List<long>();
            foreach (Worksheet sheet in workbook.Worksheets)
            {
                sheetPositions.Add(globals.Position + 4);
                Rec(g, 0x0085, w => { w.Write(0u); w.Write((byte)0); w.Write((byte)0); w.Write((byte)sheet.Name.Length); w.Write((byte)1); w.Write(Encoding.Unicode.GetBytes(sheet.Name)); });
            }
            Rec(g, 0x000A, w => { });

            var body = new MemoryStream();
            var b = new BinaryWriter(body);
            var sheetStarts = new List<long>();
            int index = 0;
            foreach (Worksheet sheet in workbook.Worksheets)
            {
                sheetStarts.Add(globals.Length + body.Position);
                WriteSheet(b, sheet, index++ == 0);
            }
            byte[] data = globals.ToArray();
            for (int i = 0; i < sheetStarts.Count; i++) BitConverter.GetBytes((uint)sheetStarts[i]).CopyTo(data, (int)sheetPositions[i]);
            var all = new MemoryStream();
            all.Write(data, 0, data.Length);
            body.WriteTo(all);
            WriteCompoundFile(stream, all.ToArray());
        }

        static void WriteSheet(BinaryWriter b, Worksheet sheet, bool first)
        {
            int firstRow = int.MaxValue, lastRow = -1, firstCol = int.MaxValue, lastCol = -1;
            foreach (WorksheetRow row in sheet.Rows)
                foreach (WorksheetCell cell in row.Cells)
                {
                    if (cell.IsEmpty) continue;
                    if (row.Index > 65535 || cell.ColumnIndex > 255)
                        throw new InvalidOperationException($"Sheet '{sheet.Name}' has a cell beyond row 65536 or column 256, the limits of the Excel 97-2003 format.");
                    firstRow = Math.Min(firstRow, row.Index); lastRow = Math.Max(lastRow, row.Index);
                    firstCol = Math.Min(firstCol, cell.ColumnIndex); lastCol = Math.Max(lastCol, cell.ColumnIndex);
                }
            if (lastRow < 0) firstRow = firstCol = 0;
            Bof(b, 0x0010);
            Rec(b, 0x0200, w => { w.Write((uint)firstRow); w.Write((uint)(lastRow + 1)); w.Write((ushort)firstCol); w.Write((ushort)(lastCol + 1)); w.Write((ushort)0); });
            Rec(b, 0x023E, w => { w.Write((ushort)(first ? 0x06B6 : 0x00B6)); w.Write((ushort)0); w.Write((ushort)0); w.Write(0x40u); w.Write((ushort)0); w.Write((ushort)0); w.Write(0u); });
            foreach (WorksheetRow row in sheet.Rows)
                foreach (WorksheetCell cell in row.Cells)
                {
                    if (cell.IsEmpty) continue;
                    ushort r = (ushort)row.Index, c = (ushort)cell.ColumnIndex;
                    double? number = cell.Number;
                    if (cell.Value is bool flag)
                        Rec(b, 0x0205, w => { w.Write(r); w.Write(c); w.Write((ushort)15); w.Write((byte)(flag ? 1 : 0)); w.Write((byte)0); });
                    else if (number.HasValue)
                        Rec(b, 0x0203, w => { w.Write(r); w.Write(c); w.Write(cell.Value is DateTime ? DateXf : (ushort)15); w.Write(number.Value); });
                    else
                    {
                        string text = cell.Text;
                        if (text.Length > 4000) text = text.Substring(0, 4000);
                        Rec(b, 0x0204, w => { w.Write(r); w.Write(c); w.Write((ushort)15); w.Write((ushort)text.Length); w.Write((byte)1); w.Write(Encoding.Unicode.GetBytes(text)); });
                    }
                }
            Rec(b, 0x000A, w => { });
        }

        static void Bof(BinaryWriter b, ushort kind) =>
            Rec(b, 0x0809, w => { w.Write((ushort)0x0600); w.Write(kind); w.Write((ushort)0x0DBB); w.Write((ushort)0x07CC); w.Write(0u); w.Write(6u); });

        static void Xf(BinaryWriter b, ushort format, ushort flags, byte used) =>
            Rec(b, 0x00E0, w => { w.Write((ushort)0); w.Write(format); w.Write(flags); w.Write((byte)0x20); w.Write((byte)0); w.Write((byte)0); w.Write(used); w.Write(0u); w.Write(0u); w.Write((ushort)0x20C0); });

        static void Rec(BinaryWriter b, ushort type, Action<BinaryWriter> body)
        {
            var ms = new MemoryStream();
            body(new BinaryWriter(ms));
            b.Write(type); b.Write((ushort)ms.Length); ms.WriteTo(b.BaseStream);
        }

        /// <summary>A version 3 compound file (512-byte sectors) holding one stream named "Workbook".</summary>
        static void WriteCompoundFile(Stream output, byte[] workbook)
        {
            int size = Math.Max(workbook.Length, 4096);
            int n = (size + 511) / 512, f = 1, d = 0;
            while (true)
            {
                d = f > 109 ? (f - 109 + 126) / 127 : 0;
                int need = (n + 1 + f + d + 127) / 128;
                if (need <= f) break;
                f = need;
            }
            int total = f + d + n + 1, streamStart = f + d, dirSector = f + d + n;
            var fat = new uint[f * 128];
            for (int i = 0; i < fat.Length; i++) fat[i] = Free;
            for (int i = 0; i < f; i++) fat[i] = FatSect;
            for (int i = 0; i < d; i++) fat[f + i] = DifSect;
            for (int i = 0; i < n; i++) fat[streamStart + i] = i == n - 1 ? EndOfChain : (uint)(streamStart + i + 1);
            fat[dirSector] = EndOfChain;

            var w = new BinaryWriter(output);
            w.Write(new byte[] { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 });
            w.Write(new byte[16]);
            w.Write((ushort)0x3E); w.Write((ushort)3); w.Write((ushort)0xFFFE); w.Write((ushort)9); w.Write((ushort)6);
            w.Write(new byte[6]);
            w.Write(0u); w.Write((uint)f); w.Write((uint)dirSector); w.Write(0u); w.Write(4096u);
            w.Write(EndOfChain); w.Write(0u);
            w.Write(d > 0 ? (uint)f : EndOfChain); w.Write((uint)d);
            for (int i = 0; i < 109; i++) w.Write(i < f ? (uint)i : Free);
            foreach (uint e in fat) w.Write(e);
            for (int s = 0; s < d; s++)
            {
                for (int i = 0; i < 127; i++) { int k = 109 + s * 127 + i; w.Write(k < f ? (uint)k : Free); }
                w.Write(s == d - 1 ? EndOfChain : (uint)(f + s + 1));
            }
            w.Write(workbook);
            w.Write(new byte[n * 512 - workbook.Length]);
            DirEntry(w, "Root Entry", 5, 1, EndOfChain, 0);
            DirEntry(w, "Workbook", 2, Free, (uint)streamStart, (uint)size);
            DirEntry(w, "", 0, Free, Free, 0);
            DirEntry(w, "", 0, Free, Free, 0);
            w.Flush();
        }

        static void DirEntry(BinaryWriter w, string name, byte type, uint child, uint start, uint size)
        {
            var nameBytes = new byte[64];
            Encoding.Unicode.GetBytes(name).CopyTo(nameBytes, 0);
            w.Write(nameBytes);
            w.Write((ushort)(name.Length == 0 ? 0 : (name.Length + 1) * 2));
            w.Write(type); w.Write((byte)1);
            w.Write(Free); w.Write(Free); w.Write(child);
            w.Write(new byte[16 + 4 + 16]);
            w.Write(type == 0 ? 0u : start); w.Write(size); w.Write(0u);
        }

        public static Workbook Read(byte[] file)
        {
            if (file.Length < 512 || BitConverter.ToUInt64(file, 0) != 0xE11AB1A1E011CFD0) throw new InvalidDataException("The file is not an Excel workbook.");
            Func<int, int> offset = s => 512 + s * 512;
            int fatCount = BitConverter.ToInt32(file, 0x2C);
            var fatSectors = new List<int>();
            for (int i = 0; i < 109 && fatSectors.Count < fatCount; i++) fatSectors.Add(BitConverter.ToInt32(file, 0x4C + i * 4));
            for (uint dif = BitConverter.ToUInt32(file, 0x44); dif < 0xFFFFFFFA && fatSectors.Count < fatCount; dif = BitConverter.ToUInt32(file, offset((int)dif) + 508))
                for (int i = 0; i < 127 && fatSectors.Count < fatCount; i++) fatSectors.Add(BitConverter.ToInt32(file, offset((int)dif) + i * 4));
            Func<int, uint> next = s => BitConverter.ToUInt32(file, offset(fatSectors[s / 128]) + (s % 128) * 4);
            Func<uint, byte[]> chain = start => { var ms = new MemoryStream(); for (uint s = start; s < 0xFFFFFFFA; s = next((int)s)) ms.Write(file, offset((int)s), 512); return ms.ToArray(); };
            byte[] dir = chain(BitConverter.ToUInt32(file, 0x30));
            byte[] stream = null;
            for (int e = 0; e + 128 <= dir.Length; e += 128)
            {
                int len = BitConverter.ToUInt16(dir, e + 64);
                string name = len > 2 ? Encoding.Unicode.GetString(dir, e, len - 2) : "";
                if (dir[e + 66] == 2 && (name == "Workbook" || name == "Book")) { stream = chain(BitConverter.ToUInt32(dir, e + 116)); break; }
            }
            if (stream == null) throw new InvalidDataException("The file has no workbook stream.");

            var workbook = new Workbook(WorkbookFormat.Excel97To2003);
            var sheets = new List<KeyValuePair<int, string>>();
            int pos = 0;
            while (pos + 4 <= stream.Length)
            {
                int type = BitConverter.ToUInt16(stream, pos), length = BitConverter.ToUInt16(stream, pos + 2);
                if (type == 0x0085)
                {
                    int cch = stream[pos + 10]; bool wide = (stream[pos + 11] & 1) != 0;
                    string name = wide ? Encoding.Unicode.GetString(stream, pos + 12, cch * 2) : Encoding.GetEncoding(1252).GetString(stream, pos + 12, cch);
                    sheets.Add(new KeyValuePair<int, string>(BitConverter.ToInt32(stream, pos + 4), name));
                }
                pos += 4 + length;
                if (type == 0x000A) break;
            }
            foreach (var entry in sheets)
            {
                Worksheet sheet = workbook.Worksheets.Add(entry.Value);
                for (pos = entry.Key; pos + 4 <= stream.Length;)
                {
                    int type = BitConverter.ToUInt16(stream, pos), length = BitConverter.ToUInt16(stream, pos + 2), p = pos + 4;
                    pos += 4 + length;
                    if (type == 0x000A) break;
                    // Only NUMBER, LABEL, BOOLERR and RK cell records are read here; shared-string
                    // text cells, formulas and multiple-RK records are skipped, so those cells
                    // stay empty, while Infragistics loads them.
                    if (type != 0x0203 && type != 0x0204 && type != 0x0205 && type != 0x027E) continue;
                    int row = BitConverter.ToUInt16(stream, p), col = BitConverter.ToUInt16(stream, p + 2), xf = BitConverter.ToUInt16(stream, p + 4);
                    object value;
                    if (type == 0x0203) value = BitConverter.ToDouble(stream, p + 6);
                    else if (type == 0x027E) value = Rk(BitConverter.ToUInt32(stream, p + 6));
                    else if (type == 0x0205) value = stream[p + 7] == 0 ? (object)(stream[p + 6] != 0) : null;
                    else
                    {
                        int cch = BitConverter.ToUInt16(stream, p + 6); bool wide = (stream[p + 8] & 1) != 0;
                        value = wide ? Encoding.Unicode.GetString(stream, p + 9, cch * 2) : Encoding.GetEncoding(1252).GetString(stream, p + 9, cch);
                    }
                    if (value is double d && xf == DateXf) value = DateTime.FromOADate(d);
                    sheet.Rows[row].Cells[col].Value = value;
                }
            }
            return workbook;
        }

        static double Rk(uint rk)
        {
            double v = (rk & 2) != 0 ? (int)rk >> 2 : BitConverter.Int64BitsToDouble((long)(rk & 0xFFFFFFFC) << 32);
            return (rk & 1) != 0 ? v / 100 : v;
        }
    }
}
