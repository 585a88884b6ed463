/*
 * Keeps the machine's schedules, pick and place arrays, weld cycles, vision settings, tree and
 * chain lists, users and system settings in one in-memory DataSet shared by every DatabaseCentre
 * and written to disk after each change. The first constructor builds the tables from the string
 * and primitive properties of the schedule, vision and user types, loads the stored file into
 * them, and writes a new file when none exists. Public methods take the shared lock, find rows by
 * primary key or by a column match, and move values between rows and objects by matching column
 * names to property names. Export writes chosen rows to per-table XML files in a temp folder, and
 * import reads them back, converting their text to the column types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GarsaRix
{
    /// <summary>
    /// The schedule database: one DataSet, one table per stored kind, kept in Data\AF1250.mdb under the
    /// program folder (the application base folder, where the start's Application.StartupPath points) and
    /// written after each change. Every instance shares the one store, under a lock.
    /// </summary>
    public class DatabaseCentre
    {
        /// <summary>
        /// One lock guards _ds and the file for every instance. Helpers that take it themselves,
        /// such as Delete, Exist and SetSetting, are called without holding it, while Find, Select,
        /// ToRow, FromRow and Save rely on the caller already holding it.
        /// </summary>
        private static readonly object _lock = new object();
        /// <summary>
        /// Null until the first constructor runs; no method checks it, so a DatabaseCentre must be
        /// constructed before any other use.
        /// </summary>
        private static DataSet _ds;

        private static string DataFolder { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data"); } }
        private static string DataFile { get { return Path.Combine(DataFolder, "AF1250.mdb"); } }
        /// <summary>
        /// Folder of the per-table XML files written by SingleTableToXml and read back by
        /// XmlToTable.
        /// </summary>
        private static string TempFolder { get { return Path.Combine(DataFolder, "Temp"); } }

        public DatabaseCentre()
        {
            lock (_lock)
            {
                // Only the first instance builds and loads the store; later constructions return
                // at once, so the file is read once per process.
                if (_ds != null)
                    return;
                _ds = CreateTables();
                // IgnoreSchema reads the rows into the tables CreateTables just built and ignores
                // the schema stored in the file, so the code's column list and types decide the
                // shape, and file data for columns no longer defined is dropped.
                if (File.Exists(DataFile))
                    _ds.ReadXml(DataFile, XmlReadMode.IgnoreSchema);
                // After this HF25 has at least one row, which UpdateHF25DataToDataBase writes as
                // Rows[0]; the new row takes the column defaults.
                if (_ds.Tables["HF25"].Rows.Count == 0)
                    _ds.Tables["HF25"].Rows.Add(_ds.Tables["HF25"].NewRow());
                // A first run writes the file at once, so it exists from then on.
                if (!File.Exists(DataFile))
                    Save();
            }
        }

        #region .   TABLES   .
        private static DataSet CreateTables()
        {
            DataSet ds = new DataSet("AF1250");
            // Schedule's columns are the string and primitive properties of IScheduleInterface
            // plus three named ones. AddTable reads every column's type from the Schedule class,
            // so each name must be a Schedule property or AddTable throws.
            List<string> cols = SimpleProperties(typeof(IScheduleInterface));
            cols.AddRange(new string[] { "FirstPassPause", "PartialWeldPercentX", "PartialWeldPercentY" });
            AddTable(ds, "Schedule", typeof(Schedule), cols, "ScheduleName");
            // HFPowerSupply repeats Schedule's HF fields keyed by ScheduleName, which is placed
            // first; the two feedback properties are not stored, and SpotSpacingR is added.
            cols = SimpleProperties(typeof(IHFPowerSupply));
            cols.Remove("Current1FeedbackT");
            cols.Remove("Current2FeedbackT");
            cols.Insert(0, "ScheduleName");
            cols.Add("SpotSpacingR");
            AddTable(ds, "HFPowerSupply", typeof(Schedule), cols, "ScheduleName");
            // Place and pick array columns are typed from Schedule as well, which carries all
            // their fields; each table is keyed by its own array name.
            AddTable(ds, "PlaceArray", typeof(Schedule), new List<string> { "PlaceArrayName", "ScheduleName", "PickArrayName", "ASoffX", "ASoffY",
                "ArrayType", "ArrayOrder", "ArrayEnable", "XarraySiz", "YarraySiz", "XctrDist", "YctrDist", "PartXDim", "PartYDim" }, "PlaceArrayName");
            AddTable(ds, "PickArray", typeof(Schedule), new List<string> { "PickArrayName", "PaCols", "PaRows", "ColCtr", "RowCtr", "ArrayOffsetX",
                "ArrayOffsetY", "LidSizeXPick", "LidSizeYPick", "PlaceArrayName" }, "PickArrayName");
            // WeldSchedule is keyed by (ScheduleName, WeldAxis), one row per axis.
            // InsertDataForWeldCycleTable adds rows by position, so this column order must match
            // its argument order.
            AddTable(ds, "WeldSchedule", typeof(Schedule), new List<string> { "ScheduleName", "WeldAxis", "WeldSequence", "WeldEnable", "WeldPath",
                "MinTrack", "MaxTrack", "CurTrack", "TrackIncrement", "LArmOff", "RArmOff", "WeldOptions", "PowerEnabled" }, "ScheduleName", "WeldAxis");
            // The interface names that start with an underscore lose it and have the next letter
            // upper-cased, so "_abc" becomes "Abc", the VisionSchedule property that AddTable then
            // types the column from. Loaded is not stored.
            cols = SimpleProperties(typeof(IVisionScheduleInterface)).ConvertAll(c => c[0] == '_' ? char.ToUpper(c[1]) + c.Substring(2) : c);
            cols.Remove("Loaded");
            AddTable(ds, "Vision", typeof(VisionSchedule), cols, "VisionName");
            // The tree has no key; ItemOrder, added after the other columns, holds each item's
            // position and is what RetrieveTreeSchedule sorts by.
            DataTable tree = AddTable(ds, "TreeScheduleTable", typeof(TreeInfo), new List<string> { "ItemName", "ItemData", "ItemIdentLevel" });
            tree.Columns.Add("ItemOrder", typeof(int)).DefaultValue = 0;
            // Chain rows are keyed by head name and Seq, so one head owns one ordered list of
            // linked schedules.
            DataTable chain = ds.Tables.Add("ChainScheduleTable");
            chain.Columns.Add("ScheduleName", typeof(string)).DefaultValue = "";
            chain.Columns.Add("Seq", typeof(int)).DefaultValue = 0;
            chain.Columns.Add("LinkedScheduleName", typeof(string)).DefaultValue = "";
            chain.PrimaryKey = new DataColumn[] { chain.Columns["ScheduleName"], chain.Columns["Seq"] };
            // User columns join IAccessPrivilege and IUserInfo, are typed from UserInfo, and are
            // keyed by UserId.
            cols = SimpleProperties(typeof(IAccessPrivilege));
            cols.AddRange(SimpleProperties(typeof(IUserInfo)));
            AddTable(ds, "User", typeof(UserInfo), cols, "UserId");
            // System holds name/value text pairs, read and written only through GetSetting and
            // SetSetting.
            DataTable sys = ds.Tables.Add("System");
            sys.Columns.Add("Name", typeof(string));
            sys.Columns.Add("Value", typeof(string)).DefaultValue = "";
            sys.PrimaryKey = new DataColumn[] { sys.Columns["Name"] };
            // HF25 keeps the serial link settings in one row with fixed defaults; Parity and
            // StopBits are kept as text.
            DataTable hf25 = ds.Tables.Add("HF25");
            hf25.Columns.Add("PortName", typeof(string)).DefaultValue = "/tmp/HF25";
            hf25.Columns.Add("BaudRate", typeof(int)).DefaultValue = 9600;
            hf25.Columns.Add("Parity", typeof(string)).DefaultValue = "None";
            hf25.Columns.Add("DataBits", typeof(int)).DefaultValue = 8;
            hf25.Columns.Add("StopBits", typeof(string)).DefaultValue = "One";
            return ds;
        }

        private static List<string> SimpleProperties(Type type)
        {
            List<string> names = new List<string>();
            // Only string and primitive properties (int, double, bool and the like) become
            // columns; decimal, DateTime, enum and object properties are left out.
            foreach (PropertyInfo p in type.GetProperties())
                if (p.PropertyType == typeof(string) || p.PropertyType.IsPrimitive)
                    names.Add(p.Name);
            return names;
        }

        private static DataTable AddTable(DataSet ds, string name, Type type, List<string> cols, params string[] keys)
        {
            DataTable t = ds.Tables.Add(name);
            foreach (string c in cols)
            {
                // Each column takes the exact type of the same-named property, which lets FromRow
                // hand r[c] to SetValue without conversion.
                Type ct = type.GetProperty(c).PropertyType;
                // Defaults are "" for text and the type's zero value otherwise (0, 0.0, false), so
                // a NewRow starts without DBNull in these columns.
                t.Columns.Add(c, ct).DefaultValue = ct == typeof(string) ? (object)"" : Activator.CreateInstance(ct);
            }
            // ArrayEnable defaults to true, like a new Arrays object, so a row that never sets it
            // keeps its array enabled.
            if (t.Columns.Contains("ArrayEnable"))
                t.Columns["ArrayEnable"].DefaultValue = true;
            // keys name the primary-key columns in order; Find must be given its values in that
            // same order.
            if (keys.Length > 0)
                t.PrimaryKey = Array.ConvertAll(keys, k => t.Columns[k]);
            return t;
        }

        /// <summary>
        /// Writes the whole store; called after each change, inside the lock.
        /// </summary>
        private static void Save()
        {
            Directory.CreateDirectory(DataFolder);
            // The whole DataSet goes with its schema to a side file first and only then replaces
            // the data file, so a write that throws leaves the previous file in place.
            string tmp = DataFile + ".tmp";
            _ds.WriteXml(tmp, XmlWriteMode.WriteSchema);
            if (File.Exists(DataFile))
                File.Delete(DataFile);
            File.Move(tmp, DataFile);
        }

        private static void ToRow(object o, DataRow r, params string[] skip)
        {
            // Every property whose name matches a column is copied unless skipped; columns with no
            // such property keep their current value, so one object can fill rows of several
            // tables.
            foreach (DataColumn c in r.Table.Columns)
            {
                PropertyInfo p = o.GetType().GetProperty(c.ColumnName);
                if (p != null && Array.IndexOf(skip, c.ColumnName) < 0)
                    r[c] = p.GetValue(o, null);
            }
        }

        private static void FromRow(DataRow r, object o, params string[] skip)
        {
            foreach (DataColumn c in r.Table.Columns)
            {
                PropertyInfo p = o.GetType().GetProperty(c.ColumnName);
                // Read-only properties, DBNull cells and skipped names are passed over, so those
                // properties keep what the object already held.
                if (p != null && p.CanWrite && r[c] != DBNull.Value && Array.IndexOf(skip, c.ColumnName) < 0)
                    p.SetValue(o, r[c], null);
            }
        }

        private static DataRow Find(string table, params object[] key)
        {
            // Looks up by primary key, with values in key-column order, such as (scheduleName,
            // weldAxis) for WeldSchedule; returns null when no row matches.
            return _ds.Tables[table].Rows.Find(key);
        }

        /// <summary>
        /// The rows whose column equals value (ignoring case, as the key lookups do), in stored order or by sort.
        /// </summary>
        private static DataRow[] Select(string table, string column, string value, string sort)
        {
            IEnumerable<DataRow> rows = _ds.Tables[table].Rows.Cast<DataRow>()
                .Where(r => string.Equals(r[column] as string, value, StringComparison.OrdinalIgnoreCase));
            // With sort null the table's stored order is kept; otherwise rows are ordered by that
            // column's values.
            return (sort == null ? rows : rows.OrderBy(r => r[sort])).ToArray();
        }

        private static bool Delete(string table, string column, string value)
        {
            lock (_lock)
            {
                DataRow[] rows = Select(table, column, value, null);
                foreach (DataRow r in rows)
                    _ds.Tables[table].Rows.Remove(r);
                // Saves only when something was removed; the result tells the caller whether any
                // row matched.
                if (rows.Length > 0)
                    Save();
                return rows.Length > 0;
            }
        }

        private static bool Exist(string table, string name)
        {
            lock (_lock)
                return Find(table, name) != null;
        }
        #endregion

        #region .   SCHEDULE AND HF POWER SUPPLY   .
        public bool Retrieve_Schedule(string scheduleName, ref Schedule schedule)
        {
            string err;
            // The error text is dropped; only found or not found reaches the caller.
            return RetriveScheduleForEdit(scheduleName, ref schedule, out err);
        }

        /// <summary>
        /// Fills the given schedule in place from its Schedule and HFPowerSupply rows.
        /// </summary>
        public bool RetriveScheduleForEdit(string scheduleName, ref Schedule schedule, out string err)
        {
            err = string.Empty;
            lock (_lock)
            {
                DataRow r = Find("Schedule", scheduleName);
                if (r == null)
                {
                    err = "Schedule " + scheduleName + " not found.";
                    return false;
                }
                // A null schedule is replaced by a new one, handed back through ref.
                if (schedule == null)
                    schedule = new Schedule();
                FromRow(r, schedule);
                // HF values are laid over the Schedule row's; a schedule without an HF row keeps
                // the Schedule row's values only.
                r = Find("HFPowerSupply", scheduleName);
                if (r != null)
                    FromRow(r, schedule);
                return true;
            }
        }

        /// <summary>
        /// All schedule names: imported schedules keep their own user, so no user filter is applied.
        /// </summary>
        public void RetrieveScheduleNameOnly(string userName, out ArrayList scheduleNames)
        {
            scheduleNames = new ArrayList();
            lock (_lock)
                foreach (DataRow r in _ds.Tables["Schedule"].Rows)
                    scheduleNames.Add(r["ScheduleName"]);
        }

        public bool InsertDataForScheduleTable(ref Schedule schedule, out string err)
        {
            err = string.Empty;
            lock (_lock)
            {
                // Fails without any change when the name is already taken.
                if (Find("Schedule", schedule.ScheduleName) != null)
                {
                    err = "Schedule " + schedule.ScheduleName + " already exists.";
                    return false;
                }
                DataRow r = _ds.Tables["Schedule"].NewRow();
                ToRow(schedule, r);
                _ds.Tables["Schedule"].Rows.Add(r);
                // The Schedule row and its HF row are both in place before the single Save.
                SaveHFRow(schedule);
                Save();
                return true;
            }
        }

        public bool UpdateDataForScheduleTable(ref Schedule schedule, out string err)
        {
            err = string.Empty;
            lock (_lock)
            {
                DataRow r = Find("Schedule", schedule.ScheduleName);
                if (r == null)
                {
                    err = "Schedule " + schedule.ScheduleName + " not found.";
                    return false;
                }
                // Every column with a matching property is overwritten, the key column included,
                // with the same name.
                ToRow(schedule, r);
                SaveHFRow(schedule);
                Save();
                return true;
            }
        }

        private static void SaveHFRow(Schedule schedule)
        {
            // Adds or refreshes the schedule's HF row from the same object; the schedule's
            // ScheduleName fills the key column.
            DataRow r = Find("HFPowerSupply", schedule.ScheduleName);
            if (r == null)
            {
                r = _ds.Tables["HFPowerSupply"].NewRow();
                ToRow(schedule, r);
                _ds.Tables["HFPowerSupply"].Rows.Add(r);
            }
            else
                ToRow(schedule, r);
        }

        public bool DeleteSchedule(string scheduleName)
        {
            // The HF row is removed first, under its own lock and save; the result reports only
            // whether the Schedule row existed.
            Delete("HFPowerSupply", "ScheduleName", scheduleName);
            return Delete("Schedule", "ScheduleName", scheduleName);
        }

        public bool Schedule_Exist(string scheduleName)
        {
            return Exist("Schedule", scheduleName);
        }

        public bool UpdateLidAdjustment(string scheduleName, double lidAdjX, double lidAdjY, double lidAdjR, out string err)
        {
            return UpdateRow("Schedule", scheduleName, out err, "LidAdjX", lidAdjX, "LidAdjY", lidAdjY, "LidAdjR", lidAdjR);
        }

        public bool UpdateLidOptions(string scheduleName, bool fixedLidPick, double lidPickOffX, double lidPickOffY, double lidPickOffR,
            bool renest, double renestOffX, double renestOffY, int pickDelay, out string err)
        {
            return UpdateRow("Schedule", scheduleName, out err, "FixedLidPick", fixedLidPick, "LidPickOffX", lidPickOffX,
                "LidPickOffY", lidPickOffY, "LidPickOffR", lidPickOffR, "Renest", renest, "RenestOffX", renestOffX,
                "RenestOffY", renestOffY, "PickDelay", pickDelay);
        }

        /// <summary>
        /// Sets the given column/value pairs on the row with this key.
        /// </summary>
        private static bool UpdateRow(string table, string key, out string err, params object[] columnValues)
        {
            err = string.Empty;
            lock (_lock)
            {
                DataRow r = Find(table, key);
                if (r == null)
                {
                    err = key + " not found in " + table + ".";
                    return false;
                }
                // columnValues alternates column name and value, so it needs an even count;
                // ("LidAdjX", 1.5) sets LidAdjX to 1.5. Each value must fit its column's type.
                for (int i = 0; i < columnValues.Length; i += 2)
                    r[(string)columnValues[i]] = columnValues[i + 1];
                Save();
                return true;
            }
        }
        #endregion

        #region .   USER   .
        /// <summary>
        /// Stores the user's selected schedule, adding the user's row when there is none. The row moves
        /// to the end, so the last row holds the last selection.
        /// </summary>
        public bool UpdateUserTableWithSelectedSchedule(string scheduleName, string userName)
        {
            lock (_lock)
            {
                DataTable t = _ds.Tables["User"];
                // The user is matched by UserName while the key is UserId; a new user gets both
                // set to the same name, the Admin level and the current time as DateCreated.
                DataRow[] rows = Select("User", "UserName", userName, null);
                DataRow r = t.NewRow();
                // An existing row is copied whole and removed before the copy is added, so the key
                // is never held twice and the row lands last.
                if (rows.Length > 0)
                {
                    r.ItemArray = rows[0].ItemArray;
                    t.Rows.Remove(rows[0]);
                }
                else
                {
                    r["UserId"] = userName;
                    r["UserName"] = userName;
                    r["AccessLevel"] = (int)AccessPrivilege.UserLevel.Admin;
                    r["DateCreated"] = DateTime.Now.ToString();
                }
                r["ScheduleName"] = scheduleName;
                t.Rows.Add(r);
                Save();
                return true;
            }
        }

        /// <summary>
        /// The schedule last selected by this user, else the last one selected by anyone, else "".
        /// </summary>
        public string RetrieveSelectedSchedule(string userName)
        {
            lock (_lock)
            {
                DataRow[] rows = Select("User", "UserName", userName, null);
                DataTable t = _ds.Tables["User"];
                if (rows.Length > 0)
                    return (string)rows[0]["ScheduleName"];
                // The fallback depends on UpdateUserTableWithSelectedSchedule always putting the
                // latest selection in the last row.
                return t.Rows.Count > 0 ? (string)t.Rows[t.Rows.Count - 1]["ScheduleName"] : string.Empty;
            }
        }
        #endregion

        #region .   PLACE ARRAY   .
        /// <summary>
        /// The schedule's place arrays by ArrayOrder; null and false when it has none.
        /// </summary>
        public bool RetrievePlaceArrayRecord(string scheduleName, ref int count, ref Arrays[] placeArrays)
        {
            lock (_lock)
            {
                DataRow[] rows = Select("PlaceArray", "ScheduleName", scheduleName, "ArrayOrder");
                // count and the array length always agree; rows with ArrayOrder 2, 0, 1 come back
                // as 0, 1, 2.
                count = rows.Length;
                placeArrays = rows.Length > 0 ? new Arrays[rows.Length] : null;
                for (int i = 0; i < rows.Length; i++)
                    FromRow(rows[i], placeArrays[i] = new Arrays());
                return rows.Length > 0;
            }
        }

        public bool RetrieveSingleRecordPlaceArray(string placeArrayName, ref Schedule schedule)
        {
            lock (_lock)
            {
                DataRow r = Find("PlaceArray", placeArrayName);
                if (r == null)
                    return false;
                // ScheduleName is skipped so the schedule keeps its own name;
                // PickArrayNameOfPickArray is then set to the linked pick array name just read.
                FromRow(r, schedule, "ScheduleName");
                schedule.PickArrayNameOfPickArray = schedule.PickArrayName;
                return true;
            }
        }

        /// <summary>
        /// Parallel lists for the schedule's place arrays: the pick array names first, the place array names second.
        /// </summary>
        public bool RetrieveAllPlaceArrayName(ref ArrayList pickArrayNames, ref ArrayList placeArrayNames, string scheduleName)
        {
            // The lists are appended to, not cleared; index i of one pairs with index i of the
            // other.
            if (pickArrayNames == null)
                pickArrayNames = new ArrayList();
            if (placeArrayNames == null)
                placeArrayNames = new ArrayList();
            lock (_lock)
            {
                DataRow[] rows = Select("PlaceArray", "ScheduleName", scheduleName, "ArrayOrder");
                foreach (DataRow r in rows)
                {
                    pickArrayNames.Add(r["PickArrayName"]);
                    placeArrayNames.Add(r["PlaceArrayName"]);
                }
                return rows.Length > 0;
            }
        }

        public bool InsertDataForPlaceArrayTable(Schedule schedule, out string err)
        {
            return InsertRow("PlaceArray", schedule.PlaceArrayName, schedule, out err);
        }

        public bool UpdateDataForPlaceArrayTable(Schedule schedule, out string err)
        {
            return UpdateEntity("PlaceArray", new object[] { schedule.PlaceArrayName }, schedule, out err);
        }

        /// <summary>
        /// False when no row was deleted.
        /// </summary>
        public bool DeletePlaceArray(string placeArrayName)
        {
            return Delete("PlaceArray", "PlaceArrayName", placeArrayName);
        }

        public bool PlaceArrayName_Exist(string placeArrayName)
        {
            return Exist("PlaceArray", placeArrayName);
        }

        private static bool InsertRow(string table, string key, object entity, out string err)
        {
            err = string.Empty;
            lock (_lock)
            {
                // key is only the duplicate check; the stored key comes from the entity through
                // ToRow, so both must name the same row.
                if (Find(table, key) != null)
                {
                    err = key + " already exists in " + table + ".";
                    return false;
                }
                DataRow r = _ds.Tables[table].NewRow();
                ToRow(entity, r);
                _ds.Tables[table].Rows.Add(r);
                Save();
                return true;
            }
        }

        /// <summary>
        /// The row with this key takes the entity's values, but for the skipped columns.
        /// </summary>
        private static bool UpdateEntity(string table, object[] key, object entity, out string err, params string[] skip)
        {
            err = string.Empty;
            lock (_lock)
            {
                // The key is an array so composite keys, such as (ScheduleName, WeldAxis), take
                // the same path as single ones.
                DataRow r = Find(table, key);
                if (r == null)
                {
                    err = string.Join(" ", key) + " not found in " + table + ".";
                    return false;
                }
                ToRow(entity, r, skip);
                Save();
                return true;
            }
        }
        #endregion

        #region .   PICK ARRAY   .
        public bool RetrievePickArraySingleRecord(string pickArrayName, ref Schedule schedule)
        {
            lock (_lock)
            {
                DataRow r = Find("PickArray", pickArrayName);
                if (r == null)
                    return false;
                // PlaceArrayName is skipped so the schedule keeps its own place array; both pick
                // array names are then set to the name asked for.
                FromRow(r, schedule, "PlaceArrayName");
                schedule.PickArrayNameOfPickArray = schedule.PickArrayName = pickArrayName;
                return true;
            }
        }

        public bool RetrievePickArraysRecordBaseOnPlaceArrayName(string placeArrayName, ref PickArray[] pickArrays)
        {
            lock (_lock)
            {
                // Unsorted; each result's PickArrayNameOfPickArray is set to its own name, the
                // value UpdateDataForPickArrayTable keys on.
                DataRow[] rows = Select("PickArray", "PlaceArrayName", placeArrayName, null);
                pickArrays = rows.Length > 0 ? new PickArray[rows.Length] : null;
                for (int i = 0; i < rows.Length; i++)
                {
                    FromRow(rows[i], pickArrays[i] = new PickArray());
                    pickArrays[i].PickArrayNameOfPickArray = pickArrays[i].PickArrayName;
                }
                return rows.Length > 0;
            }
        }

        public void RetrieveAllPickArrayName(ref ArrayList pickArrayNames)
        {
            // The list is appended to, not cleared, and gets every pick array of every schedule.
            if (pickArrayNames == null)
                pickArrayNames = new ArrayList();
            lock (_lock)
                foreach (DataRow r in _ds.Tables["PickArray"].Rows)
                    pickArrayNames.Add(r["PickArrayName"]);
        }

        /// <summary>
        /// The numbers come as current-culture text.
        /// </summary>
        public bool InsertDataForPickArrayTable(string pickArrayName, string paCols, string paRows, string colCtr, string rowCtr,
            string arrayOffsetX, string arrayOffsetY, string lidSizeXPick, string lidSizeYPick, string placeArrayName, out string err)
        {
            PickArray pa = new PickArray();
            // Any text that does not parse, such as "1.5" for an integer count, or that overflows,
            // returns false with the message and stores nothing.
            try
            {
                pa.PickArrayName = pickArrayName;
                pa.PaCols = Convert.ToInt32(paCols, CultureInfo.CurrentCulture);
                pa.PaRows = Convert.ToInt32(paRows, CultureInfo.CurrentCulture);
                pa.ColCtr = Convert.ToDouble(colCtr, CultureInfo.CurrentCulture);
                pa.RowCtr = Convert.ToDouble(rowCtr, CultureInfo.CurrentCulture);
                pa.ArrayOffsetX = Convert.ToDouble(arrayOffsetX, CultureInfo.CurrentCulture);
                pa.ArrayOffsetY = Convert.ToDouble(arrayOffsetY, CultureInfo.CurrentCulture);
                pa.LidSizeXPick = Convert.ToDouble(lidSizeXPick, CultureInfo.CurrentCulture);
                pa.LidSizeYPick = Convert.ToDouble(lidSizeYPick, CultureInfo.CurrentCulture);
                pa.PlaceArrayName = placeArrayName;
            }
            catch (Exception ex)
            {
                err = ex.Message;
                return false;
            }
            return InsertRow("PickArray", pickArrayName, pa, out err);
        }

        /// <summary>
        /// Keyed by PickArrayNameOfPickArray; the link to the place array stays.
        /// </summary>
        public bool UpdateDataForPickArrayTable(Schedule schedule, out string err)
        {
            // PickArrayName is skipped as well, so the row's key never changes here even when the
            // schedule's PickArrayName differs from it.
            return UpdateEntity("PickArray", new object[] { schedule.PickArrayNameOfPickArray }, schedule, out err, "PickArrayName", "PlaceArrayName");
        }

        public bool DeletePickArray(string pickArrayName)
        {
            return Delete("PickArray", "PickArrayName", pickArrayName);
        }

        public bool PickArrayName_Exist(string pickArrayName)
        {
            return Exist("PickArray", pickArrayName);
        }

        public bool IsPickArrayAssociatedWithPlaceArray(string pickArrayName)
        {
            // True when any place array, of any schedule, links to this pick array.
            lock (_lock)
                return Select("PlaceArray", "PickArrayName", pickArrayName, null).Length > 0;
        }
        #endregion

        #region .   WELD SCHEDULE   .
        /// <summary>
        /// The schedule's weld cycles, X first then Y; null and false when it has none.
        /// </summary>
        public bool RetrieveWeldCycleRecord(string scheduleName, ref ScheduleAF1250[] weldCycles)
        {
            lock (_lock)
            {
                DataRow[] rows = Select("WeldSchedule", "ScheduleName", scheduleName, "WeldAxis");
                weldCycles = rows.Length > 0 ? new ScheduleAF1250[rows.Length] : null;
                for (int i = 0; i < rows.Length; i++)
                    FromRow(rows[i], weldCycles[i] = new ScheduleAF1250());
                return rows.Length > 0;
            }
        }

        public bool InsertDataForWeldCycleTable(string scheduleName, bool weldEnable, string weldAxis, int weldSequence, string weldPath,
            double minTrack, double maxTrack, double lArmOff, double rArmOff, int weldOptions, bool powerEnabled, out string err,
            double curTrack = 0, double trackIncrement = 0)
        {
            err = string.Empty;
            lock (_lock)
            {
                // One row per (schedule, axis); a second row for the same pair is refused.
                if (Find("WeldSchedule", scheduleName, weldAxis) != null)
                {
                    err = "Weld cycle " + weldAxis + " of " + scheduleName + " already exists.";
                    return false;
                }
                // Values go in by position in the column order CreateTables set; curTrack and
                // trackIncrement are 0 unless given.
                _ds.Tables["WeldSchedule"].Rows.Add(scheduleName, weldAxis, weldSequence, weldEnable, weldPath, minTrack, maxTrack, curTrack, trackIncrement,
                    lArmOff, rArmOff, weldOptions, powerEnabled);
                Save();
                return true;
            }
        }

        /// <summary>
        /// The row (schedule, axis) takes weldCycles[index]'s values; CurTrack stays.
        /// </summary>
        public bool UpdateDataForWeldCycTable(string weldAxis, int index, string scheduleName, ScheduleAF1250[] weldCycles, out string err)
        {
            // weldCycles[index] must exist. The key columns and CurTrack are skipped, so the
            // stored track position survives a cycle edit and changes only through
            // UpdateCurrentTrackData.
            return UpdateEntity("WeldSchedule", new object[] { scheduleName, weldAxis }, weldCycles[index], out err, "ScheduleName", "WeldAxis", "CurTrack");
        }

        public bool DeleteWeldCyc(string scheduleName)
        {
            return Delete("WeldSchedule", "ScheduleName", scheduleName);
        }

        public double RetrieveCurrentTrackData(string weldAxis, string scheduleName)
        {
            lock (_lock)
            {
                DataRow r = Find("WeldSchedule", scheduleName, weldAxis);
                // 0 when the cycle is missing; the unboxing cast needs the CurTrack column, typed
                // from Schedule, to be double.
                return r == null ? 0 : (double)r["CurTrack"];
            }
        }

        public bool UpdateCurrentTrackData(string weldAxis, string scheduleName, double curTrack)
        {
            lock (_lock)
            {
                DataRow r = Find("WeldSchedule", scheduleName, weldAxis);
                if (r == null)
                    return false;
                // Only CurTrack changes before the file is saved.
                r["CurTrack"] = curTrack;
                Save();
                return true;
            }
        }
        #endregion

        #region .   VISION   .
        public bool RetrieveVisionRecord(string scheduleName, ref Schedule schedule)
        {
            lock (_lock)
            {
                // The vision row is looked up by the schedule's name, so vision rows carry their
                // schedule's name, as UpdateDataForVisionTable and DeleteVision also assume.
                DataRow r = Find("Vision", scheduleName);
                if (r == null)
                    return false;
                // A fresh VisionSchedule replaces schedule.VisSched; columns match its properties
                // by the names without underscore.
                VisionSchedule vis = new VisionSchedule();
                FromRow(r, vis);
                schedule.VisSched = vis;
                return true;
            }
        }

        public bool VisionName_Exist(string visionName)
        {
            return Exist("Vision", visionName);
        }

        public bool InsertDataForVisionhTable(VisionSchedule visSched, out string err)
        {
            return InsertRow("Vision", visSched.VisionName, visSched, out err);
        }

        /// <summary>
        /// Stores schedule.VisSched in the schedule's vision row.
        /// </summary>
        public bool UpdateDataForVisionTable(Schedule schedule, out string err)
        {
            // VisionName is skipped so the row's key stays as it is.
            return UpdateEntity("Vision", new object[] { schedule.ScheduleName }, schedule.VisSched, out err, "VisionName");
        }

        public bool DeleteVision(string scheduleName)
        {
            return Delete("Vision", "VisionName", scheduleName);
        }
        #endregion

        #region .   TREE AND CHAIN   .
        public void RetrieveTreeSchedule(out ArrayList treeItems)
        {
            treeItems = new ArrayList();
            lock (_lock)
                foreach (DataRow r in _ds.Tables["TreeScheduleTable"].Rows.Cast<DataRow>().OrderBy(r => r["ItemOrder"]))
                {
                    TreeInfo ti = new TreeInfo();
                    FromRow(r, ti);
                    treeItems.Add(ti);
                }
        }

        /// <summary>
        /// Replaces the stored tree with this ordered list of TreeInfo.
        /// </summary>
        public void InsertDataForTreeTable(ArrayList treeItems)
        {
            lock (_lock)
            {
                DataTable t = _ds.Tables["TreeScheduleTable"];
                // The old tree is cleared first; the last value, the row count before each add,
                // numbers the items 0, 1, 2 in list order. Items that are not TreeInfo throw on
                // the cast.
                t.Clear();
                foreach (TreeInfo ti in treeItems)
                    t.Rows.Add(ti.ItemName, ti.ItemData, ti.ItemIdentLevel, t.Rows.Count);
                Save();
            }
        }

        public bool DeleteTreeSchedule(string itemName)
        {
            // Removes every item with this name; the others keep their ItemOrder.
            return Delete("TreeScheduleTable", "ItemName", itemName);
        }

        /// <summary>
        /// Saves the chain [head, next, ...]: one row per follower, under the head's name.
        /// </summary>
        public void SaveChainSchedule(ArrayList scheduleNames)
        {
            lock (_lock)
            {
                DataTable t = _ds.Tables["ChainScheduleTable"];
                // scheduleNames must hold at least the head; the head's old chain is removed
                // before the new one is written.
                foreach (DataRow r in Select("ChainScheduleTable", "ScheduleName", (string)scheduleNames[0], null))
                    t.Rows.Remove(r);
                // Seq starts at 1: [A, B, C] stores (A, 1, B) and (A, 2, C), and a list holding
                // the head alone leaves no rows.
                for (int i = 1; i < scheduleNames.Count; i++)
                    t.Rows.Add(scheduleNames[0], i, scheduleNames[i]);
                Save();
            }
        }

        public void DeleteChainSchedule()
        {
            lock (_lock)
            {
                // Removes every chain of every head.
                _ds.Tables["ChainScheduleTable"].Clear();
                Save();
            }
        }

        /// <summary>
        /// The schedules that follow the head in its chain, in order, without the head.
        /// </summary>
        public void RetrieveChainSchedule(out ArrayList scheduleNames, string headScheduleName)
        {
            scheduleNames = new ArrayList();
            lock (_lock)
                foreach (DataRow r in Select("ChainScheduleTable", "ScheduleName", headScheduleName, "Seq"))
                    scheduleNames.Add(r["LinkedScheduleName"]);
        }
        #endregion

        #region .   SYSTEM SETTINGS   .
        private static string GetSetting(string name, string defaultValue)
        {
            lock (_lock)
            {
                DataRow r = Find("System", name);
                // Settings are text; a missing name returns defaultValue and writes nothing.
                return r == null ? defaultValue : (string)r["Value"];
            }
        }

        private static bool SetSetting(string name, string value)
        {
            lock (_lock)
            {
                // A missing setting is added with Name set and Value at its "" default, then
                // overwritten.
                DataRow r = Find("System", name) ?? _ds.Tables["System"].Rows.Add(name);
                r["Value"] = value;
                Save();
                return true;
            }
        }

        public bool UpdateTruckSpeedInAXES_PROFILETable(string truckSpeed)
        {
            return SetSetting("TruckSpeed", truckSpeed);
        }

        public string RetrieveTruckSpeedFromAXES_PROFILETables()
        {
            return GetSetting("TruckSpeed", "100000");
        }

        public bool UpdateXOffset(string xOffset)
        {
            return SetSetting("XOffset", xOffset);
        }

        public bool UpdateYOffset(string yOffset)
        {
            return SetSetting("YOffset", yOffset);
        }

        public bool UpdateROffset(string rOffset)
        {
            return SetSetting("ROffset", rOffset);
        }

        public bool UpdateParkPosition(string parkX, string parkY)
        {
            // Two separate saves; SetSetting always returns true, so ParkY is always written.
            return SetSetting("ParkX", parkX) && SetSetting("ParkY", parkY);
        }

        public double GetForceCalibration()
        {
            // Parsed with the invariant culture, as UpdateForceCalibration writes it; with nothing
            // stored the factor is 1.
            return Convert.ToDouble(GetSetting("ForceCalibration", "1"), CultureInfo.InvariantCulture);
        }

        public bool UpdateForceCalibration(double forceCalibration)
        {
            // "R" keeps enough digits to read back the same double; 0.1 is stored as "0.1".
            return SetSetting("ForceCalibration", forceCalibration.ToString("R", CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Stores the edited Configuration XML text whole.
        /// </summary>
        public bool UpdateConfigDataToDataBase(string xmlFile)
        {
            // A missing or unreadable file throws here, before anything is stored.
            return SetSetting("Config", File.ReadAllText(xmlFile));
        }

        /// <summary>
        /// Takes the HF25 serial settings (PortName, BaudRate, Parity, DataBits, StopBits) from an edited settings file.
        /// </summary>
        public bool UpdateHF25DataToDataBase(string xmlFile)
        {
            DataSet file = new DataSet();
            // Read outside the lock; when the file holds no schema the columns are inferred and
            // every value arrives as text.
            file.ReadXml(xmlFile);
            // Only the first row of the first table is used; a file without rows changes nothing.
            if (file.Tables.Count == 0 || file.Tables[0].Rows.Count == 0)
                return false;
            lock (_lock)
            {
                // CopyRow turns each text value into the column type, so "19200" becomes BaudRate
                // 19200; columns absent from the file keep their stored value.
                CopyRow(file.Tables[0].Rows[0], _ds.Tables["HF25"].Rows[0]);
                Save();
                return true;
            }
        }

        /// <summary>
        /// Writes the HF25 serial settings to a temporary file (DataTable element-per-column XML) and returns its path.
        /// </summary>
        public string CreateXMLFileForHF25Table()
        {
            // GetTempFileName creates an empty, uniquely named file, which WriteXml then
            // overwrites; this method does not delete it.
            string file = Path.GetTempFileName();
            lock (_lock)
                _ds.Tables["HF25"].WriteXml(file);
            return file;
        }
        #endregion

        #region .   XML EXPORT AND IMPORT   .
        /// <summary>
        /// Writes the rows of table whose keyColumn equals keyValue to Data\Temp\table.xml, one element per column.
        /// </summary>
        public bool SingleTableToXml(string table, string keyColumn, string keyValue)
        {
            Directory.CreateDirectory(TempFolder);
            lock (_lock)
            {
                // Clone copies the columns without rows, so only the matching rows are written;
                // the file is overwritten each time and holds no schema.
                DataTable t = _ds.Tables[table].Clone();
                foreach (DataRow r in Select(table, keyColumn, keyValue, null))
                    t.ImportRow(r);
                t.WriteXml(Path.Combine(TempFolder, table + ".xml"));
            }
            return true;
        }

        public bool XmlToWeldScheduleTable(bool overWrite)
        {
            return XmlToTable("WeldSchedule", overWrite);
        }

        public bool XmlToVisionTable(bool overWrite)
        {
            return XmlToTable("Vision", overWrite);
        }

        public bool XmlToTreeScheduleTableTable(bool overWrite)
        {
            return XmlToTable("TreeScheduleTable", overWrite);
        }

        public bool XmlToPlaceArrayTable(bool overWrite)
        {
            return XmlToTable("PlaceArray", overWrite);
        }

        public bool XmlToPickArrayTable(bool overWrite)
        {
            return XmlToTable("PickArray", overWrite);
        }

        public bool XmlToChainScheduleTableTable(bool overWrite)
        {
            return XmlToTable("ChainScheduleTable", overWrite);
        }

        /// <summary>
        /// Imports the schedule and its HF power supply settings.
        /// </summary>
        public bool XmlToScheduleTable(bool overWrite)
        {
            // The HF import's result is not reported; only the Schedule import decides the return
            // value.
            XmlToTable("HFPowerSupply", overWrite);
            return XmlToTable("Schedule", overWrite);
        }

        /// <summary>
        /// Reads Data\Temp\table.xml: a row whose key is new is added; an existing one is replaced only when overWrite.
        /// Tree rows are matched by ItemName, and a new one is added at the end. True when a row was stored.
        /// </summary>
        private static bool XmlToTable(string table, bool overWrite)
        {
            string file = Path.Combine(TempFolder, table + ".xml");
            if (!File.Exists(file))
                return false;
            DataSet import = new DataSet();
            import.ReadXml(file);
            if (import.Tables.Count == 0)
                return false;
            int stored = 0;
            lock (_lock)
            {
                DataTable t = _ds.Tables[table];
                foreach (DataRow src in import.Tables[0].Rows)
                {
                    // NewRow starts from the column defaults, and CopyRow then overwrites the
                    // columns the file holds.
                    DataRow r = t.NewRow();
                    CopyRow(src, r);
                    DataRow old = null;
                    // Keyed tables are matched on the new row's key values, such as (ScheduleName,
                    // WeldAxis) for WeldSchedule.
                    if (t.PrimaryKey.Length > 0)
                        old = t.Rows.Find(Array.ConvertAll(t.PrimaryKey, c => r[c]));
                    else if (table == "TreeScheduleTable")
                    {
                        DataRow[] same = Select(table, "ItemName", (string)r["ItemName"], null);
                        old = same.Length > 0 ? same[0] : null;
                        // An imported tree item keeps the slot of the item it replaces, else goes
                        // after the rest: with 3 rows stored a new item gets ItemOrder 3, whatever
                        // ItemOrder the file held.
                        r["ItemOrder"] = old != null ? old["ItemOrder"] : t.Rows.Count;
                    }
                    if (old != null && !overWrite)
                        continue;
                    // The old row goes before the new one is added, so the key is never held
                    // twice.
                    if (old != null)
                        t.Rows.Remove(old);
                    t.Rows.Add(r);
                    stored++;
                }
                // One save for the whole import, and none when every row was skipped.
                if (stored > 0)
                    Save();
            }
            return stored > 0;
        }

        /// <summary>
        /// Copies the columns both rows have, converting the text of schemaless XML to the column type.
        /// </summary>
        private static void CopyRow(DataRow src, DataRow dst)
        {
            // Conversion uses the invariant culture, so "True" becomes true and "2.5" becomes 2.5
            // on any locale; text that does not convert throws.
            foreach (DataColumn c in dst.Table.Columns)
                if (src.Table.Columns.Contains(c.ColumnName) && src[c.ColumnName] != DBNull.Value)
                    dst[c] = Convert.ChangeType(src[c.ColumnName], c.DataType, CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
