/// <summary>
/// The states of the granny and the police officer.
/// </summary>
public enum CharactorStates
{
    Idel,
    Wondering,
    LookUp,
    Chaseing,
    Attacking
}
