/*
 * Sizes an outdoor unit for up to eight rooms. Init loads the indoor unit, outdoor unit, type,
 * correction and settings tables from Database and creates the rooms; Calculate then scores each
 * outdoor unit against the indoor models selected in those rooms. Calculate clears per-unit result
 * fields, sums the selected powers, builds sorted lookup keys, then gives each outdoor unit a
 * colour and capacity label and fills per-room cooling and heating values from the unit's own
 * _Cooling and _Heating tables or from settings. Results are written into the outdoor unit entries
 * as underscore-prefixed values that later steps read back, so the steps depend on Calculate's
 * order. The first yellow or green unit in table order becomes CalculatedOutdoorModel.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using RalviLin.Mobile;

namespace RalviLin.Share {
    /// <summary>
    /// Holds the loaded tables, the eight rooms and the summary of the last calculation; its rooms
    /// reach it back through Room.Framework.
    /// </summary>
    public class Framework {
        /// <summary>
        /// Language choices as code and display name pairs, filled by Init.
        /// </summary>
        public SpinnerOptions Languages { get; set; }

        /// <summary>
        /// Settings rows with id and val columns; the calculations look up ids built as CC, HC, HCM
        /// or HCMM followed by a two-digit power.
        /// </summary>
        private Entries settings;

        private string project = "", remarks = "", customerName = "", customerTel = "";

        /// <summary>
        /// Number of rooms with a selected indoor model, set by CalculateStep1; when it is 0,
        /// Calculate skips the outdoor matching.
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// Sum of the selected models' power values; for example, powers 25, 35 and 50 give 110.
        /// Step 2 compares it with each unit's maxindex and minindex.
        /// </summary>
        public int BTU { get; set; }
        /// <summary>
        /// Highest selected indoor model code in string order, or empty when no room has a model;
        /// outdoor units whose code sorts lower are marked red.
        /// </summary>
        public string Code {
            get {
                return code;
            }
            set {
                code = value;
            }
        }
        public string Remarks {
            get {
                return remarks;
            }
            set {
                remarks = value;
            }
        }
        public string Project {
            get {
                return project;
            }
            set {
                project = value;
            }
        }
        public string CustomerName {
            get {
                return customerName;
            }
            set {
                customerName = value;
            }
        }
        public string CustomerTel
        {
            get {
                return customerTel;
            }
            set {
                customerTel = value;
                
            }
        }

        public Entry SelectedOutdoorModel { get; set; }
        public Entry CalculatedOutdoorModel { get; set; }

        /// <summary>
        /// Correction factors keyed by percentage strings such as "100", filled by LoadCorrections
        /// and read by CalculateCorrection.
        /// </summary>
        private readonly Hashtable corrections = new Hashtable();

        private string code = "";
        /// <summary>
        /// Eight-slot key of the selected powers in ascending order, used for the multi 8 cooling
        /// and heating lookups.
        /// </summary>
        private string key = "";
        /// <summary>
        /// The same powers in descending order, used by CalculateCooling and CalculateHeating for
        /// the other units.
        /// </summary>
        private string revKey = "";

        /// <summary>
        /// Two-digit powers. After PowersToKey they are sorted ascending and padded with "00", so
        /// slot j matches column room_(j+1) of a multi 8 table row.
        /// </summary>
        private List<string> powers = new List<string>();
        private List<string> revPowers = new List<string>();

        /// <summary>
        /// Must run before Calculate, which needs the tables, settings and rooms set here. Each
        /// load replaces its table, but InitRooms keeps existing rooms, so calling Init again keeps
        /// the room selections.
        /// </summary>
        public void Init() {
            Languages = new SpinnerOptions();
            Languages.Add(new SpinnerOption("en", "English"));
            Languages.Add(new SpinnerOption("nl", "Nederlands"));
            Languages.Add(new SpinnerOption("fr", "Français"));

            LoadIndoorUnits();
            LoadOutdoorUnits();
            LoadIndoorUnitTypes();
            LoadCorrections();
            LoadSettings();

            InitRooms();
        }

        /// <summary>
        /// Rows of the outdoorunits table. Calculate writes its results into these entries, so they
        /// hold the state of the last calculation.
        /// </summary>
        public Entries IndoorUnits { get; set; }
        public Entries OutdoorUnits { get; set; }
        public Entries IndoorUnitTypes { get; set; }

        /// <summary>
        /// Eight rooms after Init. Calculate reads each room's SelectedModel and maps room index i
        /// to result fields numbered i+1.
        /// </summary>
        public Room[] Rooms {get; set; }

        /// <summary>
        /// When no room has a selected model, only the clear and step 1 run, so
        /// CalculatedOutdoorModel stays null from ClearCalculation.
        /// </summary>
        public void Calculate() {
            Console.WriteLine("****************************Calculation start");
            
            ClearCalculation();
            
            CalculateStep1();
            
            if (Count > 0) {
                CalculateStep2();

                CalculateStep3();
                // No unit ended yellow or green, so the last outdoor unit in table order is used.
                if (CalculatedOutdoorModel == null) {
                    CalculatedOutdoorModel = OutdoorUnits[OutdoorUnits.Count - 1];
                }
            }
            Console.WriteLine("****************************Calculation ended");
        }

        /// <summary>
        /// Resets the result fields of every outdoor unit for all eight room slots, so values from
        /// an earlier run don't linger in fields a later step leaves alone; for example, _cooling
        /// stays "--" when a unit's cooling lookup finds no row.
        /// </summary>
        public void ClearCalculation() {
            for (var i = 0; i < OutdoorUnits.Count; i++) {
                OutdoorUnits[i].SetValue("_color", "");
                OutdoorUnits[i].SetValue("_m8", "false");
                OutdoorUnits[i].SetValue("_heating", "--");
                OutdoorUnits[i].SetValue("_heating_10", "--");
                OutdoorUnits[i].SetValue("_cooling", "--");
                OutdoorUnits[i].SetValue("_p1", "");
                OutdoorUnits[i].SetValue("_p2", "");
                OutdoorUnits[i].SetValue("_cap", "");
                OutdoorUnits[i].SetValue("_utr", "false");
                OutdoorUnits[i].SetValue("_rc1", "");
                OutdoorUnits[i].SetValue("_rc2", "");
                OutdoorUnits[i].SetValue("_rc3", "");
                OutdoorUnits[i].SetValue("_rc4", "");
                OutdoorUnits[i].SetValue("_rc5", "");
                OutdoorUnits[i].SetValue("_rc6", "");
                OutdoorUnits[i].SetValue("_rc7", "");
                OutdoorUnits[i].SetValue("_rc8", "");
                OutdoorUnits[i].SetValue("_rh1_10", "");
                OutdoorUnits[i].SetValue("_rh2_10", "");
                OutdoorUnits[i].SetValue("_rh3_10", "");
                OutdoorUnits[i].SetValue("_rh4_10", "");
                OutdoorUnits[i].SetValue("_rh5_10", "");
                OutdoorUnits[i].SetValue("_rh6_10", "");
                OutdoorUnits[i].SetValue("_rh7_10", "");
                OutdoorUnits[i].SetValue("_rh8_10", "");
                OutdoorUnits[i].SetValue("_rhc1", "");
                OutdoorUnits[i].SetValue("_rhc2", "");
                OutdoorUnits[i].SetValue("_rhc3", "");
                OutdoorUnits[i].SetValue("_rhc4", "");
                OutdoorUnits[i].SetValue("_rhc5", "");
                OutdoorUnits[i].SetValue("_rhc6", "");
                OutdoorUnits[i].SetValue("_rhc7", "");
                OutdoorUnits[i].SetValue("_rhc8", "");
                OutdoorUnits[i].SetValue("_rhcm1", "");
                OutdoorUnits[i].SetValue("_rhcm2", "");
                OutdoorUnits[i].SetValue("_rhcm3", "");
                OutdoorUnits[i].SetValue("_rhcm4", "");
                OutdoorUnits[i].SetValue("_rhcm5", "");
                OutdoorUnits[i].SetValue("_rhcm6", "");
                OutdoorUnits[i].SetValue("_rhcm7", "");
                OutdoorUnits[i].SetValue("_rhcm8", "");
                OutdoorUnits[i].SetValue("_rh1_nom", "");
                OutdoorUnits[i].SetValue("_rh2_nom", "");
                OutdoorUnits[i].SetValue("_rh3_nom", "");
                OutdoorUnits[i].SetValue("_rh4_nom", "");
                OutdoorUnits[i].SetValue("_rh5_nom", "");
                OutdoorUnits[i].SetValue("_rh6_nom", "");
                OutdoorUnits[i].SetValue("_rh7_nom", "");
                OutdoorUnits[i].SetValue("_rh8_nom", "");
                OutdoorUnits[i].SetValue("_rc1_nom", "");
                OutdoorUnits[i].SetValue("_rc2_nom", "");
                OutdoorUnits[i].SetValue("_rc3_nom", "");
                OutdoorUnits[i].SetValue("_rc4_nom", "");
                OutdoorUnits[i].SetValue("_rc5_nom", "");
                OutdoorUnits[i].SetValue("_rc6_nom", "");
                OutdoorUnits[i].SetValue("_rc7_nom", "");
                OutdoorUnits[i].SetValue("_rc8_nom", "");
            }
            CalculatedOutdoorModel = null;
        }

        /// <summary>
        /// Collects Count, BTU, Code and the power list from the rooms, then derives key and revKey
        /// from the powers.
        /// </summary>
        private void CalculateStep1() {
            Console.WriteLine("Step 1: start");
            code = "";
            Count = 0;
            BTU = 0;
            powers = new List<string>();

            // Rooms without a selected model are skipped, so the powers list holds only the filled
            // rooms.
            for (int i = 0; i < Rooms.Length; i++) {
                var indoorUnit = Rooms[i].SelectedModel;
                if (indoorUnit != null) {
                    Count++;
                    BTU += Utils.GetInteger(indoorUnit.GetStringValue("power"));
                    // Padding to two digits makes the string sort in PowersToKey match numeric
                    // order for powers below 100; for example, "9" becomes "09" and sorts before
                    // "25".
                    powers.Add(indoorUnit.GetStringValue("power").PadLeft(2, '0'));
                    // CompareTo is string order, and the empty start value sorts before any
                    // non-empty code, so the first selected code always replaces it.
                    if (indoorUnit.GetStringValue("code").CompareTo(code) > 0) {
                        code = indoorUnit.GetStringValue("code");
                    }
                }
            }

            // Needs the complete powers list, so it runs after the loop.
            PowersToKey();

            Console.WriteLine("Step 1: Code: " + code + " -  N° of indoorunits: " + Count + " - BTU: " + BTU + " - BTU-Codes: " + key + " -- " + revKey);
        }

        /// <summary>
        /// Gives each outdoor unit a colour and capacity label, then computes its per-room values
        /// through CalculateMulti8 or CalculateOutdoorUnit.
        /// </summary>
        private void CalculateStep2() {
            Console.WriteLine("Calculate step 2");
            // Each unit starts yellow with _p1 set to BTU and _p2 set to maxindex. The branches
            // below overwrite the colour and cap, and the multi 8 path also replaces _p1 and, when
            // green, _p2.
            for (int i = 0; i < OutdoorUnits.Count; i++) {
                OutdoorUnits[i].SetValue("_color", "yellow");
                OutdoorUnits[i].SetValue("_m8", "false");
                OutdoorUnits[i].SetValue("_p1", BTU);
                OutdoorUnits[i].SetValue("_p2", OutdoorUnits[i].GetStringValue("maxindex"));

                // This one unit has its mincon and minindex written back into its own entry on
                // every pass, depending on the current room count. The check below then reads the
                // adjusted limits.
                if (OutdoorUnits[i].GetStringValue("id").ToLower().Equals("msa030riy4")) {
                    if (Count == 2) {
                        OutdoorUnits[i].SetValue("_utr", "true");
                        OutdoorUnits[i].SetValue("mincon", "2");
                        OutdoorUnits[i].SetValue("minindex", "32");
                    }
                    else if (Count >= 3) {
                        OutdoorUnits[i].SetValue("_utr", "false");
                        OutdoorUnits[i].SetValue("mincon", "3");
                        OutdoorUnits[i].SetValue("minindex", "27");
                    }
                    else {
                        OutdoorUnits[i].SetValue("_utr", "false");
                        OutdoorUnits[i].SetValue("mincon", "3");
                        OutdoorUnits[i].SetValue("minindex", "32");
                    }
                }

                // A unit qualifies only when its code sorts at or above the highest room code and
                // its maxcon allows Count rooms. Units that fail either check are red over-cap but
                // still get their values computed.
                if (OutdoorUnits[i].GetStringValue("code").CompareTo(code) >= 0) {
                    if (Utils.GetInteger(OutdoorUnits[i].GetStringValue("maxcon"), 0) >= Count) {

                        //check multi 8
                        if (Utils.GetInteger(OutdoorUnits[i].GetStringValue("maxindex")) == 0) {
                            OutdoorUnits[i].SetValue("_m8", "true");
                            CalculateMulti8(OutdoorUnits[i]);
                        }
                        else {
                            OutdoorUnits[i].SetValue("_m8", "false");
                            
                            // Example: BTU 60 with maxindex 70 fits. The unit is green only if
                            // Count and BTU also reach mincon and minindex; otherwise it is yellow
                            // under-cap.
                            if (Utils.GetInteger(OutdoorUnits[i].GetStringValue("maxindex")) >= BTU) {
                                var color = "yellow";
                                var cap = "under-cap";
                                if (Utils.GetInteger(OutdoorUnits[i].GetStringValue("mincon"), 0) <= Count && Utils.GetInteger(OutdoorUnits[i].GetStringValue("minindex"), 0) <= BTU) {
                                    color = "green";
                                    cap = "";
                                }
                                OutdoorUnits[i].SetValue("_color", color);
                                OutdoorUnits[i].SetValue("_cap", cap);
                                // _color must be set before this call, because CalculateCooling
                                // reads it when no cooling row exists and may turn green into red
                                // no-match.
                                CalculateOutdoorUnit(OutdoorUnits[i]);
                            }
                            else {
                                // Selected powers exceed maxindex.
                                OutdoorUnits[i].SetValue("_color", "red");
                                OutdoorUnits[i].SetValue("_cap", "over-cap");
                                CalculateOutdoorUnit(OutdoorUnits[i]);
                            }
                        }
                    }
                    else {
                        // More rooms than maxcon allows.
                        OutdoorUnits[i].SetValue("_cap", "over-cap");
                        OutdoorUnits[i].SetValue("_color", "red");
                        CalculateOutdoorUnit(OutdoorUnits[i]);
                    }
                }
                else {
                    // Unit code sorts below the highest selected room code.
                    OutdoorUnits[i].SetValue("_cap", "over-cap");
                    OutdoorUnits[i].SetValue("_color", "red");
                    CalculateOutdoorUnit(OutdoorUnits[i]);
                }
            }
        }

        /// <summary>
        /// Picks the first yellow or green unit in table order, so the table order sets the
        /// preference; setting i to Count ends the loop.
        /// </summary>
        private void CalculateStep3() {
            CalculatedOutdoorModel = null;
            for (int i = 0; i < OutdoorUnits.Count; i++) {
                Console.WriteLine("color: " + OutdoorUnits[i].GetStringValue("_color"));
                if (OutdoorUnits[i].GetStringValue("_color").Equals("yellow") || OutdoorUnits[i].GetStringValue("_color").Equals("green")) {
                    CalculatedOutdoorModel = OutdoorUnits[i];
                    i = OutdoorUnits.Count; //break
                }
            }
        }

        /// <summary>
        /// Scores a multi 8 unit by comparing the summed nominal cooling of the rooms with the
        /// unit's cooling value. CalculateNominal first fills the per-room nominal fields, then the
        /// ascending key selects an id_Cooling row whose room_n columns follow the sorted powers.
        /// </summary>
        private void CalculateMulti8(Entry outdoorUnit) {
            CalculateNominal(outdoorUnit);

            var coolings = Database.Load(outdoorUnit.GetStringValue("id") + "_Cooling", key);

            Console.WriteLine("M8 start *************************" + key + " - " + coolings.Count);

            decimal totalNom = 0;

            // With a matching row, each room's cooling comes from the column of the first slot
            // holding its power, so two rooms with equal power read the same column. Nominal and
            // heating figures come from settings.
            if (coolings.Count > 0) {
                outdoorUnit.SetValue("_cooling", 0);

                decimal totalCoo = 0;
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < 8; j++) {
                            if (powers[j].Equals(power)) {
                                Console.WriteLine("M8 C Found " + outdoorUnit.GetStringValue("id") + " :" + power + "-" + powers[j] + "-" + coolings[0].GetStringValue("room_" + (j + 1)));
                                // The field uses room index i+1 while the column uses slot j+1, so
                                // the room number and the table column can differ.
                                outdoorUnit.SetValue("_rc" + (i + 1), coolings[0].GetStringValue("room_" + (j + 1)));
                                totalCoo += Utils.GetDecimal(coolings[0].GetStringValue("room_" + (j + 1)));

                                // Scans all settings for the four ids built from this power. A CC
                                // match adds its val to totalNom, which drives the percentage
                                // below.
                                for (int k = 0; k < settings.Count; k++) {
                                    if (settings[k].GetStringValue("id").Equals("CC" + power)) {
                                        totalNom += Utils.GetDecimal(settings[k].GetStringValue("val"));
                                        outdoorUnit.SetValue("_rc" + (i + 1) + "_nom", settings[k].GetStringValue("val"));
                                    }
                                    if (settings[k].GetStringValue("id").Equals("HC" + power)) {
                                        outdoorUnit.SetValue("_rhc" + (i + 1), settings[k].GetStringValue("val"));
                                    }
                                    if (settings[k].GetStringValue("id").Equals("HCM" + power)) {
                                        outdoorUnit.SetValue("_rhcm" + (i + 1), settings[k].GetStringValue("val"));
                                    }
                                    if (settings[k].GetStringValue("id").Equals("HCMM" + power)) {
                                        outdoorUnit.SetValue("_rh" + (i + 1) + "_nom", settings[k].GetStringValue("val"));
                                    }
                                }
                                // Setting j to 8 stops the slot search at the first match.
                                j = 8;
                            }
                        }
                    }
                }
                // Here _cooling holds the table sum; in the branch below it holds the nominal sum.
                outdoorUnit.SetValue("_cooling", totalCoo.ToString());
            }
            else {
                // No table row for this combination: every value comes from settings, and the CC
                // value serves as both the room's cooling and its nominal cooling.
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < settings.Count; j++) {
                            if (settings[j].GetStringValue("id").Equals("CC" + power)) {
                                totalNom += Utils.GetDecimal(settings[j].GetStringValue("val"));
                                outdoorUnit.SetValue("_rc" + (i + 1), settings[j].GetStringValue("val"));
                                outdoorUnit.SetValue("_rc" + (i + 1) + "_nom", settings[j].GetStringValue("val"));
                            }
                            if (settings[j].GetStringValue("id").Equals("HC" + power)) {
                                outdoorUnit.SetValue("_rhc" + (i + 1), settings[j].GetStringValue("val"));
                            }
                            if (settings[j].GetStringValue("id").Equals("HCM" + power)) {
                                outdoorUnit.SetValue("_rhcm" + (i + 1), settings[j].GetStringValue("val"));
                            }
                            if (settings[j].GetStringValue("id").Equals("HCMM" + power)) {
                                outdoorUnit.SetValue("_rh" + (i + 1) + "_nom", settings[j].GetStringValue("val"));
                            }
                        }
                    }
                }
                outdoorUnit.SetValue("_cooling", totalNom.ToString());// nominal
            }

            //Check corrections
            decimal rawPerc = totalNom / Utils.GetDecimal(outdoorUnit.GetStringValue("cooling"), 1); //prevent divide by zero
            // Example: totalNom 7.5 and cooling 6.8 give 1.1029, which rounds to 1.10, so perc is
            // 110 and the unit is green.
            int perc = (int)(decimal.Round(rawPerc, 2) * 100);
            outdoorUnit.SetValue("_p1", perc);

            var color = "yellow";
            var cap = "under-cap";
            
            // Under 80 is yellow under-cap, 80 to 130 is green, and above 130 is red over-cap. The
            // red case copies HCM values and the yellow case copies HC values into the per-room
            // heating fields.
            if (perc >= 80) {
                if (perc > 130) {
                    color = "red";
                    cap = "over-cap";
                    for (int i = 0; i < Rooms.Length; i++) {
                        outdoorUnit.SetValue("_rh" + (i + 1) + "_10", outdoorUnit.GetStringValue("_rhcm" + (i + 1)));
                    }
                }
                else {
                    color = "green";
                    cap = "";
                    // CalculateCorrection must come first, because CalculateHeatingMulti8
                    // multiplies by the _p2 it writes.
                    CalculateCorrection(outdoorUnit);
                    CalculateHeatingMulti8(outdoorUnit);
                }
            }
            else {
                for (int i = 0; i < Rooms.Length; i++) {
                    outdoorUnit.SetValue("_rh" + (i + 1) + "_10", outdoorUnit.GetStringValue("_rhc" + (i + 1)));
                }
            }
            // These replace the yellow set at the start of step 2.
            outdoorUnit.SetValue("_color", color);
            outdoorUnit.SetValue("_cap", cap);
        }

        /// <summary>
        /// Order matters: CalculateCooling's fallback fills the _rh{n}_10 fields from settings, and
        /// CalculateHeating, which runs last, overwrites them when a heating row exists.
        /// </summary>
        private void CalculateOutdoorUnit(Entry outdoorunit) {
            CalculateNominal(outdoorunit);
            CalculateCooling(outdoorunit);
            CalculateHeating(outdoorunit);
        }

        /// <summary>
        /// Stores each selected room's single-room nominal cooling and heating, looked up with the
        /// room's power in the first slot and zeros elsewhere; for example, power 25 gives
        /// "25-00-00-00-00-00-00-00". Any result other than exactly one row stores "0".
        /// </summary>
        private void CalculateNominal(Entry outdoorUnit) {
            Entries coolings = new Entries();

            for (int i = 0; i < Rooms.Length; i++) {
                var indRoom = Rooms[i].SelectedModel;
                if (indRoom != null) {
                    Console.WriteLine("------>Room " + (i + 1) + "---->" + indRoom.GetStringValue("power"));
                    coolings.Clear();
                    coolings = Database.Load(outdoorUnit.GetStringValue("id") + "_Cooling", indRoom.GetStringValue("power").PadLeft(2, '0') + "-00-00-00-00-00-00-00");
                    if (coolings.Count == 1) {
                        outdoorUnit.SetValue("_rc" + (i + 1) + "_nom", coolings[0].GetStringValue("room_1"));
                    }
                    else {
                        outdoorUnit.SetValue("_rc" + (i + 1) + "_nom", "0");
                    }

                    coolings.Clear();
                    coolings = Database.Load(outdoorUnit.GetStringValue("id") + "_Heating", indRoom.GetStringValue("power").PadLeft(2, '0') + "-00-00-00-00-00-00-00");
                    if (coolings.Count == 1) {
                        // Nominal heating is taken from the room_1_10 column.
                        outdoorUnit.SetValue("_rh" + (i + 1) + "_nom", coolings[0].GetStringValue("room_1_10"));
                    }
                    else {
                        outdoorUnit.SetValue("_rh" + (i + 1) + "_nom", "0");
                    }
                }
            }
        }

        /// <summary>
        /// Uses the descending key, so column room_(j+1) belongs to the j-th largest power. With
        /// rooms of 25 and 50 the key is "50-25-00-00-00-00-00-00", and the 25 room reads room_2.
        /// _cooling takes the row's total.
        /// </summary>
        private void CalculateCooling(Entry outdoorUnit) {
            var coolings = Database.Load(outdoorUnit.GetStringValue("id") + "_Cooling", revKey);
            Console.WriteLine(outdoorUnit.GetStringValue("id") + " - " + coolings.Count + " - " + revKey);
            if (coolings.Count > 0) {
                outdoorUnit.SetValue("_cooling", coolings[0].GetStringValue("total"));
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < 8; j++) {
                            if (revPowers[j].Equals(power)) {
                                Console.WriteLine("C Found " + outdoorUnit.GetStringValue("id") + " :" +  power + "-" +  revPowers[j] + "-" + coolings[0].GetStringValue("room_"+(j + 1)));
                                outdoorUnit.SetValue("_rc" + (i + 1), coolings[0].GetStringValue("room_" + (j + 1)));
                                j = 8;
                            }
                        }
                    }
                }
            }
            else {
                // No row for this combination: room values come from settings, a green unit
                // becomes red no-match and gets no heating copy here, and the per-room heating
                // falls back to HC values for yellow units and HCM values for red ones.
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < settings.Count; j++) {
                            if (settings[j].GetStringValue("id").Equals("CC" + power)) {
                                outdoorUnit.SetValue("_rc" + (i + 1), settings[j].GetStringValue("val"));
                            }
                            if (settings[j].GetStringValue("id").Equals("HC" + power)) {
                                outdoorUnit.SetValue("_rhc" + (i + 1), settings[j].GetStringValue("val"));
                            }
                            if (settings[j].GetStringValue("id").Equals("HCM" + power)) {
                                outdoorUnit.SetValue("_rhcm" + (i + 1), settings[j].GetStringValue("val"));
                            }
                        }
                    }
                }

                if (outdoorUnit.GetStringValue("_color").Equals("green")) {
                    outdoorUnit.SetValue("_cap", "no-match");
                    outdoorUnit.SetValue("_color", "red");
                    
                }
                else if (outdoorUnit.GetStringValue("_color").Equals("yellow")) {
                    for (int i = 0; i < Rooms.Length; i++) {
                        outdoorUnit.SetValue("_rh" + (i + 1) + "_10", outdoorUnit.GetStringValue("_rhc" + (i + 1)));
                    }
                }
                else if (outdoorUnit.GetStringValue("_color").Equals("red")) {
                    for (int i = 0; i < Rooms.Length; i++) {
                        outdoorUnit.SetValue("_rh" + (i + 1) + "_10", outdoorUnit.GetStringValue("_rhcm" + (i + 1)));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the id_Heating row for the descending key and fills _heating, _heating_10 and each
        /// room's _10 value with the same slot mapping as CalculateCooling. With no row nothing is
        /// written, so the values from ClearCalculation or the cooling fallback remain.
        /// </summary>
        private void CalculateHeating(Entry outdoorUnit) {
            var heatings = Database.Load(outdoorUnit.GetStringValue("id") + "_Heating", revKey);
            if (heatings.Count > 0) {
                outdoorUnit.SetValue("_heating", heatings[0].GetStringValue("total"));
                outdoorUnit.SetValue("_heating_10", heatings[0].GetStringValue("total_10"));
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < 8; j++) {
                            if (revPowers[j].Equals(power)) {
                                Console.WriteLine("H Found " + outdoorUnit.GetStringValue("id") + " :" + power + "-" + revPowers[j] + "-" + heatings[0].GetStringValue("room_" + (j + 1) + "_10"));
                                outdoorUnit.SetValue("_rh" + (i + 1) + "_10", heatings[0].GetStringValue("room_" + (j + 1) + "_10"));
                                j = 8;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the eight-slot lookup keys from the two-digit powers. powers is sorted with the
        /// default string order and revPowers is its reverse, each padded with "00". For example,
        /// powers 35, 25 and 50 give key "25-35-50-00-00-00-00-00" and revKey
        /// "50-35-25-00-00-00-00-00".
        /// </summary>
        private void PowersToKey() {
            // Default string sort; correct numeric order relies on the two-digit padding done in
            // CalculateStep1.
            powers.Sort();
            revPowers = new List<string>();

            // The reversed copy is taken before padding, so the "00" slots stay at the end of both
            // lists.
            for (int i = powers.Count - 1; i >= 0; i--) {
                revPowers.Add(powers[i]);
            }

            // Pads from the last index up to 8, which leaves at least eight entries; only the
            // first eight go into the key.
            for (int i = powers.Count - 1; i < 8; i++) {
                powers.Add("00");
            }
            for (int i = revPowers.Count - 1; i < 8; i++) {
                revPowers.Add("00");
            }

            key = powers[0] + "-" + powers[1] + "-" + powers[2] + "-" + powers[3] + "-" + powers[4] + "-" + powers[5] + "-" + powers[6] + "-" + powers[7];
            revKey = revPowers[0] + "-" + revPowers[1] + "-" + revPowers[2] + "-" + revPowers[3] + "-" + revPowers[4] + "-" + revPowers[5] + "-" + revPowers[6] + "-" + revPowers[7];
        }

        /// <summary>
        /// Reads the heating row for the ascending key and scales its total and each room's room_n
        /// value by the _p2 correction factor, rounded to two decimals; for example, total 8.00
        /// with _p2 0.95 gives _heating_10 7.60. _heating keeps the unscaled total.
        /// </summary>
        private void CalculateHeatingMulti8(Entry outdoorUnit) {
            var heatings = Database.Load(outdoorUnit.GetStringValue("id") + "_Heating", key);
            Console.WriteLine("M8 start heating: " + key + " -- " + heatings.Count);
            if (heatings.Count > 0) {
                outdoorUnit.SetValue("_heating", heatings[0].GetStringValue("total"));
                decimal totalVal = Utils.GetDecimal(heatings[0].GetStringValue("total"));
                totalVal = decimal.Round(totalVal * Utils.GetDecimal(outdoorUnit.GetStringValue("_p2")), 2);
                outdoorUnit.SetValue("_heating_10", totalVal.ToString());
                for (int i = 0; i < Rooms.Length; i++) {
                    var indRoom = Rooms[i].SelectedModel;
                    if (indRoom != null) {
                        var power = indRoom.GetStringValue("power").PadLeft(2, '0');
                        for (int j = 0; j < 8; j++) {
                            if (powers[j].Equals(power)) {
                                totalVal = Utils.GetDecimal(heatings[0].GetStringValue("room_" + (j + 1)));
                                totalVal = decimal.Round(totalVal * Utils.GetDecimal(outdoorUnit.GetStringValue("_p2")), 2);
                                outdoorUnit.SetValue("_rh" + (i + 1) + "_10", totalVal.ToString());
                                Console.WriteLine("H Found " + outdoorUnit.GetStringValue("id") + " :" + power + " - " + revPowers[j] + " - " + heatings[0].GetStringValue("room_" + (j + 1)));
                                Console.WriteLine("H val: " + outdoorUnit.GetValue("_rh" + (i + 1) + "_10") + " --  " + Utils.GetDecimal(outdoorUnit.GetStringValue("_p2")));
                                j = 8;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Turns the cooling percentage in _p1 into a correction factor in _p2. Multiples of ten
        /// are looked up directly; other values are interpolated linearly between the 100 entry and
        /// the nearest multiple of ten lying away from 100.
        /// </summary>
        private void CalculateCorrection(Entry outdoorUnit) {
            int percentage = Utils.GetInteger(outdoorUnit.GetStringValue("_p1"));
            bool between = true;
            int otherPercentage = 0;
            if ((percentage % 10) == 0) {
                between = false;
            }
            else if (percentage > 100) {
                // Example: 113 uses 120. With factors 1.00 at 100 and 0.90 at 120, the result is
                // (0.90 - 1.00) / 20 * 13 + 1.00 = 0.935.
                otherPercentage = (percentage / 10) * 10 + 10;
            }
            else {
                // Example: 87 uses 80, and (87 - 100) / (80 - 100) = 0.65 of the way from the 100
                // factor toward the 80 factor.
                otherPercentage = (percentage / 10) * 10;
            }

            if (between) {
                // corrections must hold "100" and each multiple of ten that can be reached; a
                // missing key returns null and the decimal cast throws.
                decimal first = (decimal)corrections["100"];
                decimal second = (decimal)corrections[otherPercentage.ToString()];
                outdoorUnit.SetValue("_p2", ((((second - first) / (otherPercentage - 100)) * (percentage - 100)) + first).ToString());
            }
            else {
                Console.WriteLine("***Perc : " + percentage + " - " + corrections[percentage.ToString()]);
                outdoorUnit.SetValue("_p2", ((decimal)corrections[percentage.ToString()]).ToString());
            }
            Console.WriteLine("Perc In: " + outdoorUnit.GetStringValue("_p1") + " - out: " + outdoorUnit.GetStringValue("_p2"));
        }

        /// <summary>
        /// Creates eight rooms, matching the eight key slots and the _rc1 to _rc8 fields, and
        /// points each room's Framework at this instance. Rooms that already exist are kept.
        /// </summary>
        private void InitRooms() {
            if (Rooms == null) {
                Rooms = new Room[8];
                for (int i = 0; i < 8; i++) {
                    Rooms[i] = new Room();
                    Rooms[i].Title = "Room " + (i + 1);
                    Rooms[i].SelectedModel = null;
                    Rooms[i].Framework = this;
                }
            }
        }

        private void LoadIndoorUnits() {
            IndoorUnits = Database.Load("indoorunits");
        }

        private void LoadSettings() {
            settings = Database.Load("settings");
        }

        private void LoadOutdoorUnits() {
            OutdoorUnits = Database.Load("outdoorunits");
        }

        private void LoadIndoorUnitTypes() {
            IndoorUnitTypes = Database.Load("indoortypes");
        }

        /// <summary>
        /// Maps each row's id to its correction value. A later row with the same id replaces an
        /// earlier one, and the decimal cast in CalculateCorrection relies on the stored values
        /// being decimals.
        /// </summary>
        private void LoadCorrections() {
            Entries temp = Database.Load("corrections");
            for (int i = 0; i < temp.Count; i++) {
                corrections[temp[i].GetStringValue("id")] = Utils.GetDecimal(temp[i].GetStringValue("correction"), 0);
            }
        }
    }
}
