namespace SelreFen
{
    /// <summary>   The controller axes WindowUtility converts between units and counts. </summary>
    public enum AxesId
    {
        dmcX,
        dmcY,
        dmcZ
    }

    /// <summary>   Axis status bits of the controller's TS reply. </summary>
    public enum AXIS_STATUS
    {
        NEG_LIMIT = 0x04,
        POS_LIMIT = 0x08,
        MOVING = 0x80
    }

    /// <summary>
    /// Access levels compared against the user's int AccessLevel:
    /// 0 (New User), 1 (User), 2 (Admin).
    /// </summary>
    public static class FormAccessLevel
    {
        public const int NONE = 0;
        public const int OPERATOR = 1;
        public const int ADMIN = 2;
    }
}
