/// <summary>
/// VIP levels VIP_0 to VIP_4, with values 0 through 4.
/// </summary>
public enum EVipLevel
{
    VIP_0,
    VIP_1,
    VIP_2,
    VIP_3,
    VIP_4,
}
