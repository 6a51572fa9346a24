using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

namespace Core.CSV
{
    public class CSVParser<T> where T : new()
    {
        public static Dictionary<object, T> Parse(string data)
        {
            var tmpParseResult = new Dictionary<object, T>();

            string[] propline = null;
            string[] dateStringArray = data.Split('\n');        //分行

            int i = 0;
            var lineCount = dateStringArray.Length;
            while (i < lineCount)
            {
                // Trim also drops the '\r' left behind by CRLF line endings.
                string line = dateStringArray[i].Trim();

                if (line.Length <= 0)
                {
                    i++;
                    continue;
                }
                else if (i > 2)  //数据区域
                {
                    var template = new T();
                    var record = ParseLine(line);  //分列
                    ParseRecord(propline, record, template);

                    // A duplicate id overwrites the earlier row instead of throwing.
                    tmpParseResult[Int32.Parse(record[0])] = template;
                }
                else if (i == 0) //属性区域
                {
                    propline = ParseLine(line); //获取域名
                }

                i++;
            }

            return tmpParseResult;
        }

        static string[] ParseLine(string line)
        {
            // A plain split, so a value cannot contain a comma.
            string[] tmp = line.Split(',');
            string[] result = new string[tmp.Length];

            for (int i = 0, count = tmp.Length; i < count; i++)
            {
                result[i] = tmp[i].Trim();
            }

            return result;
        }

        static void ParseRecord(string[] p, string[] record, object obj)
        {
            Type t = obj.GetType();

            // Columns pair with header names by position, up to the shorter of the two. For
            // example, header "id,fileName" and row "3,a.txt" give id=3 and fileName="a.txt".
            for (int i = 0, count = Math.Min(record.Length, p.Length); i < count; i++)
            {
                string name = p[i];

                FieldInfo fi = t.GetField(name);

                if (fi != null)
                {
                    fi.SetValue(obj, CastType(record[i], fi.FieldType));
                    continue;
                }

                // A public field wins over a property of the same name. A name matching neither is
                // silently skipped.
                PropertyInfo pi = t.GetProperty(name);

                if (pi != null && pi.CanWrite)
                {
                    pi.SetValue(obj, CastType(record[i], pi.PropertyType), null);
                    continue;
                }
            }
        }

        static object CastType(string value, Type type)
        {
            if (type.Equals(typeof(int)))
            {
                return int.Parse(value);
            }
            else if (type.Equals(typeof(bool)))
            {
                return bool.Parse(value);
            }
            else if (type.Equals(typeof(float)))
            {
                // InvariantCulture means the decimal point is always '.', whatever the machine's
                // locale.
                return float.Parse(value, CultureInfo.InvariantCulture);
            }

            // Any other type receives the raw string, so SetValue throws unless the member is a
            // string.
            return value;
        }
    }
}
