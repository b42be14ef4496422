/// <summary>
/// What a pet's buff raises while its paired character is in use.
/// </summary>
public enum EPetBuffType
{
    /// <summary>
    /// Pet damage times (1 + pCpBuffParam).
    /// </summary>
    DamageMul,

    /// <summary>
    /// Pet shot interval times (1 - pCpBuffParam).
    /// </summary>
    AttackDeltaMul,
}
