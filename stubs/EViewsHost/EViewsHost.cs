// Stand-in for EViews, the host program that loads the EViews add-in. It does what EViews does with
// a database extension: it creates the database manager by its ProgId class, opens a database,
// searches it, reads a series, writes one, and closes the database and the manager. Where EViews
// finds the class through the COM registry, this stand-in looks for the class that carries the
// ProgId in the add-in's assembly.
namespace EViewsHost
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using EViewsEdx;

    public sealed class Host
    {
        private readonly IDatabaseManager m_manager;
        private IDatabase? m_database;

        public Host(IDatabaseManager manager)
        {
            m_manager = manager;
        }

        /// <summary>
        /// Creates the database manager registered under progId in the given assembly.
        /// </summary>
        public static Host Create(Assembly addIn, string progId)
        {
            Type type = addIn.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ProgIdAttribute>()?.Value == progId)
                ?? throw new COMException($"Class not registered: {progId}", unchecked((int)0x80040154));
            return new Host((IDatabaseManager)Activator.CreateInstance(type)!);
        }

        public string ManagerAttributes => Convert.ToString(m_manager.GetAttributes(string.Empty))!;

        public string DatabaseAttributes => Convert.ToString(Database.GetAttributes())!;

        private IDatabase Database => m_database ?? throw new InvalidOperationException("No database is open");

        /// <summary>
        /// Opens the database; without an id, the first one that the manager offers.
        /// </summary>
        public void Open(string? databaseId = null)
        {
            databaseId ??= ((IEnumerable<string>)m_manager.GetDatabaseIds(string.Empty, string.Empty, string.Empty)).First();
            m_database = m_manager.OpenDb(databaseId, OpenCreateMode.FileOpen, ReadWriteMode.FileReadWrite, string.Empty, string.Empty, string.Empty);
        }

        /// <summary>
        /// Searches by attributes and collects what SearchNext hands back.
        /// </summary>
        public IReadOnlyList<KeyValuePair<string, object>> Search(string expression, string attrNames)
        {
            Database.SearchByAttributes(expression, attrNames);
            var found = new List<KeyValuePair<string, object>>();
            while (Database.SearchNext(out string objectId, out object attr))
            {
                found.Add(new KeyValuePair<string, object>(objectId, attr));
            }

            return found;
        }

        public HostSeries Read(string objectId, string destFreqInfo)
        {
            Database.ReadObject(objectId, destFreqInfo, out object attr, out object vals, out object ids);
            return new HostSeries(objectId, attr, vals, ids);
        }

        /// <summary>
        /// Writes a series, overwriting one of the same name; returns the id the database gave it.
        /// EViews hands the attributes over as a two-column array of names and values.
        /// </summary>
        public string Write(HostSeries series)
        {
            string objectId = series.Id;
            object attributes = series.Attributes is string text ? ToPairs(text) : series.Attributes;
            Database.WriteObject(ref objectId, attributes, series.Values, series.Ids, WriteType.WriteOverwrite);
            return objectId;
        }

        /// <summary>
        /// The rows of name and value of a "name=value" list as ReadObject gives it: pairs separated
        /// by commas, a value holding a comma or '=' in double quotes, a quote in any value doubled.
        /// </summary>
        private static string[,] ToPairs(string attributes)
        {
            var pairs = new List<(string Name, string Value)>();
            var text = new System.Text.StringBuilder();
            string? name = null;
            bool quoted = false;
            for (int i = 0; i <= attributes.Length; i++)
            {
                char c = i < attributes.Length ? attributes[i] : ',';
                if (c == '"' && i + 1 < attributes.Length && attributes[i + 1] == '"')
                {
                    text.Append(c);
                    i++;
                }
                else if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (quoted || (c == '=' && name != null) || c is not ('=' or ','))
                {
                    text.Append(c);
                }
                else if (c == '=')
                {
                    name = text.ToString();
                    text.Clear();
                }
                else
                {
                    if (name != null)
                    {
                        pairs.Add((name, text.ToString()));
                    }

                    name = null;
                    text.Clear();
                }
            }

            var rows = new string[pairs.Count, 2];
            for (int i = 0; i < pairs.Count; i++)
            {
                rows[i, 0] = pairs[i].Name;
                rows[i, 1] = pairs[i].Value;
            }

            return rows;
        }

        public void Close()
        {
            m_database?.Close();
            m_database = null;
            m_manager.Close();
        }
    }

    /// <summary>
    /// A series as EViews holds it: attributes (as ReadObject gave them), values and observation ids.
    /// </summary>
    public sealed record HostSeries(string Id, object Attributes, object Values, object Ids);

    public static class Program
    {
        /// <summary>
        /// EViewsHost ADDIN.dll PROGID SERIES [NEWNAME]: opens the database, searches for the series,
        /// reads and prints it, writes it back under NEWNAME when given, and closes.
        /// </summary>
        public static int Main(string[] args)
        {
            if (args.Length is not (3 or 4))
            {
                Console.Error.WriteLine("usage: EViewsHost ADDIN.dll PROGID SERIES [NEWNAME]");
                return 2;
            }

            Host host = Host.Create(Assembly.LoadFrom(args[0]), args[1]);
            try
            {
                Console.WriteLine(host.ManagerAttributes);
                host.Open();
                foreach (var found in host.Search(args[2], "name freq start end"))
                {
                    Console.WriteLine($"{found.Key}: {found.Value}");
                }

                HostSeries series = host.Read(args[2], string.Empty);
                Console.WriteLine(series.Attributes);
                if (series.Values is Array values && series.Ids is Array ids)
                {
                    for (int i = 0; i < values.Length; i++)
                    {
                        Console.WriteLine($"{ids.GetValue(i)}\t{values.GetValue(i)}");
                    }
                }

                if (args.Length == 4)
                {
                    Console.WriteLine("written as " + host.Write(series with { Id = args[3] }));
                }
            }
            finally
            {
                host.Close();
            }

            return 0;
        }
    }
}
