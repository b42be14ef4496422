/// <summary>
/// Payment outcome: success, or the PC_NO_DIAMOND failure code.
/// </summary>
public enum EPayResultCode
{
    PC_SUCCESS,
    PC_NO_DIAMOND,
}
