/// <summary>
/// Kind of thing bought through PanelIsBuy (same numbers as RecordMax: 2 = pet).
/// </summary>
public enum WeaponPet
{
    Pet = 2
}
