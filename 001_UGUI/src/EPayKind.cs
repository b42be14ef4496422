/// <summary>
/// The purchase a diamond prompt asks for; the value is the prompt's msgID (1 is the revive
/// prompt).
/// </summary>
public enum EPayKind
{
    WuDi = 2,
    QuanPing = 3,
}
