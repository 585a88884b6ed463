namespace CalraBex
{
    public partial class ScheduleUtility
    {
        /// <summary>
        /// Part states the run cycle stores in Parts[i].Status; DisplayPartStatus colours a part
        /// by them.
        /// </summary>
        public static class PartStatus
        {
            public const int None = 0;
            public const int Selected = 2;
            public const int Completed = 4;
            public const int Skipped = 32;
            public const int WeldSelected = 128;
            public const int WeldFailed = 0x100;
        }

        /// <summary>
        /// Bits of Schedule.Options.
        /// </summary>
        public static class ScheduleOptFlags
        {
            public const int PickArrayRfl = 0x20;
        }

        /// <summary>
        /// Bits of Parts[i].TravelLimits: one per device (pick and place, vision, weld).
        /// </summary>
        public static class PartTravelLimits
        {
            public const int Skip_If_out = 1;
            public const int Skip_If_Visfail = 2;
            public const int Skip_Weld = 4;
        }

        /// <summary>
        /// Analog input channels.
        /// </summary>
        public static class AnalogNFlags
        {
            public const int AN_VAC = 1;
        }
    }
}
