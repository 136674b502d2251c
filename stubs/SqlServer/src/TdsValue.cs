// Part of the SQL Server stand-in (see Program.cs): TDS data types. Reads the typed parameter
// values of an RPC request, and writes result columns typed from SampleDB's declared types.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    static class TdsValue
    {
        static readonly DateTime BaseDate = new DateTime(1900, 1, 1);
        static readonly Encoding Latin1 = Encoding.Latin1;

        /// <summary>Reads TYPE_INFO and then the value; NULL becomes DBNull.</summary>
        public static object Read(BinaryReader r)
        {
            byte type = r.ReadByte();
            switch (type)
            {
                case 0x1F: return DBNull.Value;
                case 0x30: return (long)r.ReadByte();
                case 0x32: return (long)r.ReadByte();
                case 0x34: return (long)r.ReadInt16();
                case 0x38: return (long)r.ReadInt32();
                case 0x7F: return r.ReadInt64();
                case 0x3B: return (double)r.ReadSingle();
                case 0x3E: return r.ReadDouble();
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    r.ReadByte();
                    return ReadFixed(type, r, r.ReadByte());
                case 0x6A: case 0x6C:
                    {
                        r.ReadByte();
                        r.ReadByte();
                        byte scale = r.ReadByte();
                        int length = r.ReadByte();
                        if (length == 0)
                            return DBNull.Value;
                        bool positive = r.ReadByte() == 1;
                        byte[] magnitude = r.ReadBytes(length - 1);
                        decimal value = 0;
                        for (int i = magnitude.Length - 1; i >= 0; i--)
                            value = value * 256 + magnitude[i];
                        value /= (decimal)Math.Pow(10, scale);
                        // Decimal and numeric parameters end up as double here, while SQL Server
                        // keeps their exact scaled value.
                        return (double)(positive ? value : -value);
                    }
                case 0xA7: case 0xAF: case 0xE7: case 0xEF: case 0xA5: case 0xAD:
                    {
                        ushort maxLength = r.ReadUInt16();
                        bool binary = type == 0xA5 || type == 0xAD;
                        if (!binary)
                            r.ReadBytes(5);
                        byte[] data;
                        if (maxLength == 0xFFFF)
                            data = ReadPlp(r);
                        else
                        {
                            ushort length = r.ReadUInt16();
                            data = length == 0xFFFF ? null : r.ReadBytes(length);
                        }
                        if (data == null)
                            return DBNull.Value;
                        if (binary)
                            return data;
                        return type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(data) : Latin1.GetString(data);
                    }
                default:
                    // Parameter types not listed above, such as date, time, datetime2,
                    // datetimeoffset and xml, throw here, while SQL Server accepts them.
                    throw new NotSupportedException("TDS parameter type 0x" + type.ToString("X2"));
            }
        }

        static object ReadFixed(byte type, BinaryReader r, int length)
        {
            if (length == 0)
                return DBNull.Value;
            switch (type)
            {
                case 0x26:
                    return length == 1 ? r.ReadByte() : length == 2 ? r.ReadInt16() : length == 4 ? r.ReadInt32() : r.ReadInt64();
                case 0x68:
                    return (long)r.ReadByte();
                case 0x6D:
                    return length == 4 ? r.ReadSingle() : r.ReadDouble();
                case 0x6E:
                    if (length == 4)
                        return r.ReadInt32() / 10000.0;
                    long high = r.ReadInt32();
                    long low = r.ReadUInt32();
                    return ((high << 32) | low) / 10000.0;
                case 0x6F:
                    {
                        DateTime value = length == 4
                            ? BaseDate.AddDays(r.ReadUInt16()).AddMinutes(r.ReadUInt16())
                            : BaseDate.AddDays(r.ReadInt32()).AddMilliseconds(Math.Round(r.ReadUInt32() / 0.3));
                        return value.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                    }
                default:
                    return new Guid(r.ReadBytes(16)).ToString();
            }
        }

        static byte[] ReadPlp(BinaryReader r)
        {
            ulong total = r.ReadUInt64();
            if (total == ulong.MaxValue)
                return null;
            MemoryStream data = new MemoryStream();
            for (uint chunk = r.ReadUInt32(); chunk != 0; chunk = r.ReadUInt32())
                data.Write(r.ReadBytes((int)chunk), 0, (int)chunk);
            return data.ToArray();
        }

        public static DateTime ToDateTime(object value)
        {
            return value is string text ? DateTime.Parse(text, CultureInfo.InvariantCulture) : Convert.ToDateTime(value);
        }
    }

    /// <summary>The TDS type of a result column, from the column's declared SampleDB type.</summary>
    sealed class ColumnType
    {
        const string Point3DName = "Point3D, SqlProjectDemo, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

        byte tds;
        int length;

        public static ColumnType FromDeclared(string declared)
        {
            string d = (declared ?? "").ToLowerInvariant();
            int size = 0;
            int open = d.IndexOf('(');
            if (open >= 0)
                int.TryParse(d.Substring(open + 1).TrimEnd(')', ' ').Split(',')[0], out size);
            if (d == "point3d") return new ColumnType { tds = 0xF0, length = 13 };
            if (d.Contains("bigint")) return new ColumnType { tds = 0x26, length = 8 };
            if (d.Contains("int")) return new ColumnType { tds = 0x26, length = 4 };
            if (d == "bit") return new ColumnType { tds = 0x68, length = 1 };
            // Money, decimal and numeric columns all go out as 8-byte money with four decimal
            // places, whereas SQL Server sends decimal and numeric columns as their own type with
            // declared precision and scale.
            if (d.Contains("money") || d.Contains("decimal") || d.Contains("numeric")) return new ColumnType { tds = 0x6E, length = 8 };
            if (d.Contains("float") || d.Contains("real") || d.Contains("double")) return new ColumnType { tds = 0x6D, length = 8 };
            // Any declared type containing "date", including date and datetime2, is sent as 8-byte
            // datetime, whereas SQL Server sends date and datetime2 as their own types.
            if (d.Contains("date")) return new ColumnType { tds = 0x6F, length = 8 };
            if (d.StartsWith("nvarchar") || d.StartsWith("nchar")) return new ColumnType { tds = 0xE7, length = size > 0 ? size * 2 : 8000 };
            if (d.StartsWith("varchar") || d.StartsWith("char")) return new ColumnType { tds = 0xA7, length = size > 0 ? size : 8000 };
            if (d == "blob") return new ColumnType { tds = 0xA5, length = 8000 };
            return new ColumnType { tds = 0xE7, length = 8000 };
        }

        public void WriteInfo(TokenWriter w)
        {
            BinaryWriter o = w.Out;
            o.Write(tds);
            switch (tds)
            {
                case 0xA7: case 0xE7:
                    o.Write((ushort)length);
                    o.Write(TokenWriter.Collation);
                    break;
                case 0xA5:
                    o.Write((ushort)length);
                    break;
                case 0xF0:
                    o.Write((ushort)length);
                    w.BVarChar(Program.DatabaseName);
                    w.BVarChar("dbo");
                    w.BVarChar("Point3D");
                    w.UsVarChar(Point3DName);
                    break;
                default:
                    o.Write((byte)length);
                    break;
            }
        }

        public void WriteValue(BinaryWriter o, object value)
        {
            bool isNull = value == null || value is DBNull;
            switch (tds)
            {
                case 0xA7: case 0xE7: case 0xA5:
                    {
                        if (isNull)
                        {
                            o.Write((ushort)0xFFFF);
                            break;
                        }
                        byte[] data = value as byte[] ?? (tds == 0xE7 ? Encoding.Unicode : Encoding.Latin1)
                            .GetBytes(Convert.ToString(value, CultureInfo.InvariantCulture));
                        o.Write((ushort)data.Length);
                        o.Write(data);
                        break;
                    }
                case 0xF0:
                    if (isNull)
                    {
                        o.Write(ulong.MaxValue);
                        break;
                    }
                    byte[] point = Point3DNative((string)value);
                    o.Write((ulong)point.Length);
                    o.Write((uint)point.Length);
                    o.Write(point);
                    o.Write(0u);
                    break;
                default:
                    if (isNull)
                    {
                        o.Write((byte)0);
                        break;
                    }
                    o.Write((byte)length);
                    if (tds == 0x26 && length == 4) o.Write(Convert.ToInt32(value));
                    else if (tds == 0x26) o.Write(Convert.ToInt64(value));
                    else if (tds == 0x68) o.Write(Convert.ToBoolean(value) ? (byte)1 : (byte)0);
                    else if (tds == 0x6D) o.Write(Convert.ToDouble(value, CultureInfo.InvariantCulture));
                    else if (tds == 0x6E)
                    {
                        long money = (long)Math.Round(Convert.ToDecimal(value, CultureInfo.InvariantCulture) * 10000);
                        o.Write((int)(money >> 32));
                        o.Write((uint)money);
                    }
                    else
                    {
                        DateTime date = TdsValue.ToDateTime(value);
                        o.Write((date.Date - new DateTime(1900, 1, 1)).Days);
                        o.Write((uint)Math.Round(date.TimeOfDay.TotalMilliseconds * 0.3));
                    }
                    break;
            }
        }

        /// <summary>
        /// Point3D in its Native serialized form: isNull, x, y, z in field order, each integer
        /// big-endian with the sign bit flipped.
        /// </summary>
        static byte[] Point3DNative(string text)
        {
            string[] parts = text.Split(',');
            byte[] data = new byte[13];
            for (int i = 0; i < 3; i++)
            {
                byte[] b = BitConverter.GetBytes(int.Parse(parts[i].Trim(), CultureInfo.InvariantCulture));
                Array.Reverse(b);
                b[0] ^= 0x80;
                b.CopyTo(data, 1 + i * 4);
            }
            return data;
        }
    }
}
