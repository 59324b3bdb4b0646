/// <summary>
/// Kind of thing bought: 1 hero, 2 pet (same numbers as RecordMax).
/// </summary>
public enum WeaponPet
{
    Role = 1,
    Pet = 2
}
