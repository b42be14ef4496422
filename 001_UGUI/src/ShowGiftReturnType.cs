public enum ShowGiftReturnType
{
    // The offer is over (no gift, or it was already bought): nothing was shown.
    Over,
    // The gift page was opened.
    Show,
}
