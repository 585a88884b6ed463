namespace GarsaRix
{
    #region ENUMS
    /// <summary>
    /// Values begin at 1, so a default zero is not a valid path.
    /// </summary>
    enum WELDPATH
    {
        Shortest = 1,
        front=2,
        rear=3
    }
    /// <summary>
    ///  shape of the parts to be welded
    /// </summary>
    enum SHAPE
    {
        QUAD=1,
        LARGEQUAD=2,
        FOURPASS=3,
        SINGLEPASS=4,
        LARGEFOURPASS=5
    }
    /// <summary>
    /// this represent the users permission on the aplication
    /// </summary>
    public enum enumAccessPrivilege
    {
        Operator = 1,
        HighAccessLevel = 2,
        Admin = 3
    }
   #endregion
}
