/// <summary>
/// State written into the episode save file and read back on restore, keyed by GetUid.
/// </summary>
public interface Saveable
{
    void Save();

    void Restore();

    string GetUid();
}
