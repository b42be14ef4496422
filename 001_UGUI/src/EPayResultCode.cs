public enum EPayResultCode
{
    PC_SUCCESS,
    PC_NO_DIAMOND,
    PC_NO_COIN,
    // A real-money payment was not completed.
    PC_NOT_PAID,
}
