/*
 * Exercises the schedule store behind DatabaseCentre, and the Ini settings reader, as xUnit facts.
 * xUnit builds a new class instance for each fact, so each fact gets its own random _name and
 * derives every row name from it. A fact that writes cleans up in finally, usually through Remove,
 * which deletes rows by those derived names. All facts share one store file, so they run one at a
 * time in their own collection. Several facts read back through a second DatabaseCentre, or reopen
 * the written file, to see what really reached storage.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Linq;
using GarsaRix;
using MELDERIX_INI_AF1250;
using Xunit;

namespace Tests
{
    /// <summary>
    /// DisableParallelization keeps this collection from running alongside any other collection, so
    /// no other test touches the shared store file mid-fact.
    /// </summary>
    [CollectionDefinition("GarsaRix store", DisableParallelization = true)]
    public class GarsaRixStoreCollection { }

    /// <summary>
    /// The schedule store (003) as the schedule editor and the main window call it. The store file is shared,
    /// so each test uses its own schedule names and removes what it adds.
    /// </summary>
    [Collection("GarsaRix store")]
    public class GarsaRixTests
    {
        readonly DatabaseCentre _db = new DatabaseCentre();
        /// <summary>
        /// Takes "GRT" plus the first 8 of the 32 hex digits of a hyphen-free Guid, e.g.
        /// "GRT3f9a0c12". Derived names append suffixes such as "Place", "Pick2", "B", "User" or
        /// "x".
        /// </summary>
        readonly string _name = "GRT" + Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Every field gets a value that differs from its default, so a read-back assert can tell a
        /// stored value from a field that was never filled.
        /// </summary>
        Schedule NewSchedule()
        {
            // XarraySiz 3 and FirstPassPause true are asserted again after a schedule read and
            // after a place-array read.
            Schedule s = new Schedule { ScheduleName = _name, UserName = "tester", WeldSpeedX = 2.5, XarraySiz = 3, FirstPassPause = true };
            s.Pulse1TimeX = 12.5;
            s.Pulse2FeedbackY = 1.25;
            s.MultiplierY2 = 3;
            s.SpotSpacingR = 0.2;
            s.PlaceArrayName = _name + "Place";
            s.PickArrayName = _name + "Pick";
            // ArrayOrder 1 puts this place array after one with ArrayOrder 0 in the array fact.
            s.ArrayOrder = 1;
            s.ASoffX = 0.75;
            return s;
        }

        void Remove()
        {
            Remove(_db, _name);
        }

        /// <summary>   Deletes a test schedule with the arrays, weld cycles, vision and tree rows named after it. </summary>
        internal static void Remove(DatabaseCentre db, string name)
        {
            db.DeleteSchedule(name);
            db.DeletePlaceArray(name + "Place");
            db.DeletePlaceArray(name + "Place2");
            db.DeletePickArray(name + "Pick");
            db.DeletePickArray(name + "Pick2");
            db.DeleteWeldCyc(name);
            db.DeleteVision(name);
            db.DeleteTreeSchedule(name);
        }

        [Fact]
        public void ScheduleIsSavedAndReadBackWithItsPulseValuesIntoTheGivenObject()
        {
            try
            {
                Schedule s = NewSchedule();
                string err;
                Assert.True(_db.InsertDataForScheduleTable(ref s, out err));
                // A second insert under the same ScheduleName must fail and leave a non-empty
                // error text.
                Assert.False(_db.InsertDataForScheduleTable(ref s, out err));
                Assert.NotEqual("", err);
                s.WeldSpeedY = 4;
                s.Pulse1UpSlopeT = 7;
                Assert.True(_db.UpdateDataForScheduleTable(ref s, out err));

                // The arrays field is preset, and Assert.Same below requires the read to fill the
                // given object's fields while leaving that reference alone.
                Schedule read = new Schedule();
                Arrays[] arrays = { new Arrays() };
                read.arrays = arrays;
                // Reads through a fresh DatabaseCentre, so the updated WeldSpeedY 4 and
                // Pulse1UpSlopeT 7 must have been persisted.
                Assert.True(new DatabaseCentre().RetriveScheduleForEdit(_name, ref read, out err));
                Assert.Same(arrays, read.arrays);
                Assert.Equal(2.5, read.WeldSpeedX);
                Assert.Equal(4, read.WeldSpeedY);
                Assert.Equal(3, read.XarraySiz);
                Assert.True(read.FirstPassPause);
                Assert.Equal(12.5, read.Pulse1TimeX);
                Assert.Equal(1.25, read.Pulse2FeedbackY);
                Assert.Equal(3, read.MultiplierY2);
                Assert.Equal(0.2, read.SpotSpacingR);
                Assert.Equal(7, read.Pulse1UpSlopeT);

                ArrayList names;
                // The user name passed matches no test user, yet the list still holds this
                // schedule.
                _db.RetrieveScheduleNameOnly("someone else", out names);
                Assert.Contains(_name, names.Cast<string>());

                DataSet file = new DataSet();
                // DataSet.ReadXml parses the store file, so its content is XML. The filter quotes
                // _name safely because it holds only letters and hex digits.
                file.ReadXml(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "AF1250.mdb"));
                Assert.Single(file.Tables["Schedule"].Select("ScheduleName = '" + _name + "'"));

                Schedule missing = new Schedule();
                Assert.False(_db.Retrieve_Schedule(_name + "x", ref missing));
            }
            finally { Remove(); }
        }

        [Fact]
        public void PlaceAndPickArraysAreStoredAndLinked()
        {
            try
            {
                Schedule s = NewSchedule();
                string err;
                Arrays[] pa = null;
                int count = -1;
                // With no place array yet, the read fails and leaves pa null; count is preset to
                // -1 so an overwrite would show.
                Assert.False(_db.RetrievePlaceArrayRecord(_name, ref count, ref pa));
                Assert.Null(pa);

                Assert.True(_db.InsertDataForPlaceArrayTable(s, out err));
                // The second place row reuses s, so it keeps PickArrayName "Pick" but gets
                // ArrayOrder 0.
                s.PlaceArrayName = _name + "Place2";
                s.ArrayOrder = 0;
                Assert.True(_db.InsertDataForPlaceArrayTable(s, out err));
                // The pick fields go in as strings. 1.5.ToString() and 0.25.ToString() use the
                // current culture, so the asserts below check the round trip under the culture the
                // tests run in. The last argument links this pick array to the "Place" row.
                Assert.True(_db.InsertDataForPickArrayTable(_name + "Pick", "4", "5", 1.5.ToString(), "2", "0", "0", 0.25.ToString(), "1",
                    _name + "Place", out err));

                Assert.True(_db.RetrievePlaceArrayRecord(_name, ref count, ref pa));
                Assert.Equal(2, count);
                // The first element is Place2, the row inserted second with ArrayOrder 0, ahead of
                // Place with ArrayOrder 1.
                Assert.Equal(_name + "Place2", pa[0].PlaceArrayName);
                Assert.True(pa[1].ArrayEnable);
                Assert.Equal(0.75, pa[1].ASoffX);

                // ScheduleName "Other" staying unchanged after the read shows that the single
                // place-array read sets only array fields.
                Schedule edit = new Schedule { ScheduleName = "Other" };
                Assert.True(_db.RetrieveSingleRecordPlaceArray(_name + "Place", ref edit));
                Assert.Equal(_name + "Pick", edit.PickArrayNameOfPickArray);
                Assert.Equal(3, edit.XarraySiz);
                Assert.Equal("Other", edit.ScheduleName);

                // Maps the positional strings back: "4" to PaCols, 1.5 to ColCtr and 0.25 to
                // LidSizeXPick.
                Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref edit));
                Assert.Equal(4, edit.PaCols);
                Assert.Equal(1.5, edit.ColCtr);
                Assert.Equal(0.25, edit.LidSizeXPick);
                edit.PaRows = 9;
                Assert.True(_db.UpdateDataForPickArrayTable(edit, out err));

                PickArray[] picks = null;
                // The PaRows 9 written through edit must show up when the picks are looked up by
                // their linked place array.
                Assert.True(_db.RetrievePickArraysRecordBaseOnPlaceArrayName(_name + "Place", ref picks));
                Assert.Equal(9, picks[0].PaRows);
                Assert.Equal(_name + "Pick", picks[0].ToString());
                Assert.True(_db.IsPickArrayAssociatedWithPlaceArray(_name + "Pick"));

                ArrayList pickNames = null, placeNames = null;
                Assert.True(_db.RetrieveAllPlaceArrayName(ref pickNames, ref placeNames, _name));
                // Both lists run in parallel, one entry per place row, ordered Place2 then Place
                // as above. Both rows name the same pick array, since Place2 was cloned from s.
                Assert.Equal(new object[] { _name + "Pick", _name + "Pick" }, pickNames.ToArray());
                Assert.Equal(new object[] { _name + "Place2", _name + "Place" }, placeNames.ToArray());
            }
            finally { Remove(); }
        }

        [Fact]
        public void WeldCyclesComeBackXFirstThenYAndUpdateKeepsTheTrack()
        {
            try
            {
                string err;
                // 0x80 is a non-zero options value used only to check that the options field is
                // stored as given.
                Assert.True(_db.InsertDataForWeldCycleTable(_name, true, "Y", 1, "S", 0.5, 1, 0.05, 0.05, 0x80, true, out err));
                Assert.True(_db.InsertDataForWeldCycleTable(_name, false, "X", 2, "S", 0.1, 0.9, 0.02, 0.03, 0, true, out err));
                // Axis X already has a row for this schedule from the line above, so a second X
                // row is rejected.
                Assert.False(_db.InsertDataForWeldCycleTable(_name, true, "X", 1, "S", 0, 0, 0, 0, 0, true, out err));
                _db.UpdateCurrentTrackData("X", _name, 0.4);

                ScheduleAF1250[] wc = null;
                Assert.True(_db.RetrieveWeldCycleRecord(_name, ref wc));
                // X comes back first although Y was inserted first and X has the higher sequence,
                // 2.
                Assert.Equal(new[] { "X", "Y" }, new[] { wc[0].WeldAxis, wc[1].WeldAxis });
                Assert.Equal(2, wc[0].WeldSequence);
                Assert.Equal(0x80, wc[1].WeldOptions);

                wc[0].TrackIncrement = 0.002;
                wc[0].MaxTrack = 0.8;
                wc[0].CurTrack = 99;
                // The update carries TrackIncrement and MaxTrack through, but CurTrack 99 is not
                // written, so it keeps the 0.4 set earlier through UpdateCurrentTrackData.
                Assert.True(_db.UpdateDataForWeldCycTable("X", 0, _name, wc, out err));
                Assert.True(_db.RetrieveWeldCycleRecord(_name, ref wc));
                Assert.Equal(0.002, wc[0].TrackIncrement);
                Assert.Equal(0.8, wc[0].MaxTrack);
                Assert.Equal(0.4, wc[0].CurTrack);
            }
            finally { Remove(); }
        }

        [Fact]
        public void TrackDataIsKeptPerScheduleAndAxis()
        {
            try
            {
                string err;
                _db.InsertDataForWeldCycleTable(_name, true, "X", 1, "S", 0, 1, 0, 0, 0, true, out err);
                _db.InsertDataForWeldCycleTable(_name, true, "Y", 2, "S", 0, 1, 0, 0, 0, true, out err);
                Assert.True(_db.UpdateCurrentTrackData("Y", _name, 0.123));
                Assert.Equal(0.123, _db.RetrieveCurrentTrackData("Y", _name));
                // The X row was never given a track value and reads back 0, so track values are
                // kept per axis.
                Assert.Equal(0, _db.RetrieveCurrentTrackData("X", _name));
                // Updating a schedule with no weld rows reports false.
                Assert.False(_db.UpdateCurrentTrackData("Y", _name + "x", 1));
            }
            finally { Remove(); }
        }

        [Fact]
        public void VisionRecordIsStoredAndSetOnTheSchedule()
        {
            try
            {
                string err;
                VisionSchedule v = new VisionSchedule { VisionName = _name, ScheduleName = _name, PositionTol = 0.3, PickVis = true, CamOrientation = 2 };
                Assert.True(_db.InsertDataForVisionhTable(v, out err));
                // VisionName_Exist must see the row right after the insert.
                Assert.True(_db.VisionName_Exist(_name));

                Schedule s = new Schedule { ScheduleName = _name };
                // Looks the record up by vision name and puts it in s.VisSched.
                Assert.True(_db.RetrieveVisionRecord(_name, ref s));
                Assert.Equal(0.3, s.VisSched.PositionTol);
                Assert.True(s.VisSched.PickVis);
                s.VisSched.RotationTolY = 1.5;
                Assert.True(_db.UpdateDataForVisionTable(s, out err));

                // A Schedule with no name still gets the vision record by name. CamOrientation 2
                // from the insert must survive the update, which changed only RotationTolY.
                s = new Schedule();
                Assert.True(_db.RetrieveVisionRecord(_name, ref s));
                Assert.Equal(1.5, s.VisSched.RotationTolY);
                Assert.Equal(2, s.VisSched.CamOrientation);
            }
            finally { Remove(); }
        }

        [Fact]
        public void TreeAndChainRoundTripAndTheChainComesBackWithoutItsHead()
        {
            ArrayList savedTree;
            // Keeps the whole current tree so finally can write it back. The insert below replaces
            // the tree, because the read afterwards must equal exactly the three new items.
            _db.RetrieveTreeSchedule(out savedTree);
            try
            {
                ArrayList tree = new ArrayList
                {
                    new TreeInfo { ItemName = _name + "Folder", ItemData = "CONTAINER" },
                    new TreeInfo { ItemName = _name, ItemData = "SCHEDULENAME", ItemIdentLevel = 1 },
                    new TreeInfo { ItemName = _name + "B", ItemData = "SCHEDULENAME", ItemIdentLevel = 2 }
                };
                _db.InsertDataForTreeTable(tree);
                ArrayList read;
                _db.RetrieveTreeSchedule(out read);
                Assert.Equal(new[] { _name + "Folder", _name, _name + "B" }, read.Cast<TreeInfo>().Select(t => t.ItemName));
                Assert.Equal(2, ((TreeInfo)read[2]).ItemIdentLevel);
                Assert.Equal("CONTAINER", ((TreeInfo)read[0]).ItemData);

                // The first entry is the head of the chain. Reading the chain for that head
                // returns only the entries after it.
                _db.SaveChainSchedule(new ArrayList { _name, _name + "B", _name + "C" });
                ArrayList chain;
                _db.RetrieveChainSchedule(out chain, _name);
                Assert.Equal(new object[] { _name + "B", _name + "C" }, chain.ToArray());
                // Takes no name and empties the chain, so the next read returns an empty list, not
                // null.
                _db.DeleteChainSchedule();
                _db.RetrieveChainSchedule(out chain, _name);
                Assert.Empty(chain);
            }
            finally { _db.InsertDataForTreeTable(savedTree); }
        }

        [Fact]
        public void DeletesReportWhetherARowWasDeletedAndTakeTheHFRowAlong()
        {
            try
            {
                Schedule s = NewSchedule();
                string err;
                _db.InsertDataForScheduleTable(ref s, out err);
                _db.InsertDataForPlaceArrayTable(s, out err);
                // No pick array was inserted in this fact, so this delete finds no row and reports
                // false.
                Assert.False(_db.DeletePickArray(_name + "Pick"));
                Assert.True(_db.DeletePlaceArray(_name + "Place"));
                // Deleting the same place array twice reports true only the first time.
                Assert.False(_db.DeletePlaceArray(_name + "Place"));
                Assert.False(_db.PlaceArrayName_Exist(_name + "Place"));

                Assert.True(_db.DeleteSchedule(_name));
                Assert.False(_db.Schedule_Exist(_name));
                // Inserts the name again with every other field at its default. Pulse1TimeX then
                // reads 0, not 12.5, so the old pulse values went with the schedule delete.
                s = new Schedule { ScheduleName = _name };
                Assert.True(_db.InsertDataForScheduleTable(ref s, out err));
                Schedule read = new Schedule();
                _db.RetriveScheduleForEdit(_name, ref read, out err);
                Assert.Equal(0, read.Pulse1TimeX);
            }
            finally { Remove(); }
        }

        [Fact]
        public void OneScheduleExportedToTempImportsIntoAStoreWithoutIt()
        {
            // SingleTableToXml writes one XML file per table into Data/Temp under the test's base
            // directory. Finally removes the directory so no export is left behind.
            string temp = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Temp");
            try
            {
                Schedule s = NewSchedule();
                string err;
                _db.InsertDataForScheduleTable(ref s, out err);
                _db.InsertDataForPlaceArrayTable(s, out err);
                _db.InsertDataForPickArrayTable(_name + "Pick", "4", "5", "1", "2", "0", "0", "1", "1", _name + "Place", out err);
                _db.InsertDataForWeldCycleTable(_name, true, "X", 1, "S", 0.5, 1, 0.05, 0.05, 0, true, out err);
                _db.InsertDataForVisionhTable(new VisionSchedule { VisionName = _name, ImageScale = 0.02 }, out err);
                _db.SaveChainSchedule(new ArrayList { _name, _name + "B" });

                // Each call exports only the rows whose named column equals the given value.
                foreach (string table in new[] { "ChainScheduleTable", "HFPowerSupply", "PlaceArray", "Schedule", "WeldSchedule" })
                    _db.SingleTableToXml(table, "ScheduleName", _name);
                _db.SingleTableToXml("PickArray", "PickArrayName", _name + "Pick");
                _db.SingleTableToXml("Vision", "VisionName", _name);
                // Lines are trimmed because the exported XML is indented.
                Assert.Contains("<PickArrayName>" + _name + "Pick</PickArrayName>",
                    File.ReadAllLines(Path.Combine(temp, "PlaceArray.xml")).Select(l => l.Trim()));

                // Empties the store of this schedule so each import lands in a store without its
                // rows. The chain is cleared on the next line because Remove does not touch it.
                Remove();
                _db.DeleteChainSchedule();
                // Every import with false must succeed while no matching rows exist.
                Assert.True(_db.XmlToWeldScheduleTable(false));
                Assert.True(_db.XmlToVisionTable(false));
                Assert.True(_db.XmlToPlaceArrayTable(false));
                Assert.True(_db.XmlToPickArrayTable(false));
                Assert.True(_db.XmlToChainScheduleTableTable(false));
                Assert.True(_db.XmlToScheduleTable(false));

                Schedule read = new Schedule();
                Assert.True(_db.RetriveScheduleForEdit(_name, ref read, out err));
                Assert.Equal(12.5, read.Pulse1TimeX);
                Assert.True(read.FirstPassPause);
                Assert.True(_db.RetrievePickArraySingleRecord(_name + "Pick", ref read));
                Assert.Equal(5, read.PaRows);
                ScheduleAF1250[] wc = null;
                Assert.True(_db.RetrieveWeldCycleRecord(_name, ref wc));
                Assert.Equal(0.05, wc[0].RArmOff);
                Assert.True(_db.RetrieveVisionRecord(_name, ref read));
                Assert.Equal(0.02, read.VisSched.ImageScale);
                ArrayList chain;
                _db.RetrieveChainSchedule(out chain, _name);
                // The chain exported with head _name comes back without that head.
                Assert.Equal(new object[] { _name + "B" }, chain.ToArray());

                read.WeldSpeedX = 9;
                _db.UpdateDataForScheduleTable(ref read, out err);
                // With the schedule present again, importing with false fails and leaves the
                // edited WeldSpeedX 9 in place. Importing with true then puts back the exported
                // 2.5.
                Assert.False(_db.XmlToScheduleTable(false));
                _db.RetriveScheduleForEdit(_name, ref read, out err);
                Assert.Equal(9, read.WeldSpeedX);
                Assert.True(_db.XmlToScheduleTable(true));
                _db.RetriveScheduleForEdit(_name, ref read, out err);
                Assert.Equal(2.5, read.WeldSpeedX);
            }
            finally
            {
                Remove();
                _db.DeleteChainSchedule();
                // Temp may not exist if the fact failed before exporting.
                if (Directory.Exists(temp))
                    Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void SelectedScheduleIsStoredForTheUserAndTheLastOneIsReadBackAtStart()
        {
            // Saves the last selection, read with a user name no fact uses, so finally can write
            // it back.
            string last = _db.RetrieveSelectedSchedule(_name + "Nobody");
            try
            {
                _db.UpdateUserTableWithSelectedSchedule(_name, _name + "User");
                _db.UpdateUserTableWithSelectedSchedule(_name + "2", _name + "Other");
                // A fresh DatabaseCentre returns each user's own selection.
                Assert.Equal(_name, new DatabaseCentre().RetrieveSelectedSchedule(_name + "User"));
                // An empty user name gives the most recent selection made by any user: "2" here,
                // then "3" after the next update.
                Assert.Equal(_name + "2", _db.RetrieveSelectedSchedule(""));
                _db.UpdateUserTableWithSelectedSchedule(_name + "3", _name + "User");
                Assert.Equal(_name + "3", _db.RetrieveSelectedSchedule(_name + "User"));
                Assert.Equal(_name + "3", _db.RetrieveSelectedSchedule(""));
            }
            finally
            {
                // Writes the saved value for both test users, User last, so the most recent
                // selection is the saved one again.
                _db.UpdateUserTableWithSelectedSchedule(last, _name + "Other");
                _db.UpdateUserTableWithSelectedSchedule(last, _name + "User");
            }
        }

        [Fact]
        public void HF25SettingsFileHoldsTheSerialSettings()
        {
            // Returns the path of the written file, which finally deletes.
            string file = _db.CreateXMLFileForHF25Table();
            try
            {
                DataSet ds = new DataSet();
                ds.ReadXml(file);
                DataRow r = ds.Tables[0].Rows[0];
                Assert.NotEqual("", r["PortName"]);
                // ReadXml without a schema reads every column as a string, so the values are
                // compared as text. PortName is only checked to be non-empty.
                Assert.Equal("9600", r["BaudRate"]);
                Assert.Equal("None", r["Parity"]);
                Assert.Equal("8", r["DataBits"]);
                Assert.Equal("One", r["StopBits"]);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void IniReadsWritesAndGivesEmptyForAMissingKey()
        {
            // A fresh directory per fact, so no ini file exists until one is written below.
            string dir = Path.Combine(Path.GetTempPath(), "GarsaRixIni" + _name);
            Directory.CreateDirectory(dir);
            try
            {
                Ini ini = new Ini(dir);
                string msg;
                // Reports false while AFLOW.ini is absent in the given directory.
                Assert.False(ini.IsInifileExist(out msg));
                File.WriteAllText(Path.Combine(dir, "AFLOW.ini"), "[System]\r\nUOM=True\r\n\r\n[Options]\r\nLid_Feeder=BowlFeeder\r\n");
                Assert.True(ini.IsInifileExist(out msg));
                // Arguments are key then section. Value keeps the result of the last read.
                Assert.Equal("BowlFeeder", ini.ReadIni("Lid_Feeder", "Options"));
                Assert.Equal("BowlFeeder", ini.Value);
                Assert.Equal("", ini.ReadIni("Missing", "Options"));
                // UOM exists only under System, so the lookup is per section and a miss gives "".
                Assert.Equal("", ini.ReadIni("UOM", "Options"));

                // The overload with msg takes value, key, section, in that order.
                Assert.True(ini.WriteIni("False", "UOM", "System", out msg));
                // The three-argument overload takes key first and value second: the read below
                // finds "3" under TotalNumberOfWeldToday.
                ini.WriteIni("TotalNumberOfWeldToday", "3", "ALARM");
                // Writes into a section the file did not have before.
                ini.WriteIni("7", "NumberOfCycle", "WeldArmCycle", out msg);
                // A new Ini reads the file from disk, so these asserts check what was written.
                // Lid_Feeder is checked to make sure the writes kept keys they did not touch.
                Ini again = new Ini(dir);
                Assert.Equal("False", again.ReadIni("UOM", "System"));
                Assert.Equal("3", again.ReadIni("TotalNumberOfWeldToday", "ALARM"));
                Assert.Equal("7", again.ReadIni("NumberOfCycle", "WeldArmCycle"));
                Assert.Equal("BowlFeeder", again.ReadIni("Lid_Feeder", "Options"));
            }
            finally { Directory.Delete(dir, true); }
        }
    }
}
