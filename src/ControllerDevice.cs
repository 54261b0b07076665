namespace XNA_TANK
{
    /// <summary>コントローラー番号（PlayerIndex One～Four と同じ並び）</summary>
    public enum ControllerDevice
    {
        Device1,
        Device2,
        Device3,
        Device4
    }
}
