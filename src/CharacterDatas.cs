/// <summary>
/// Plain data holders for characters: CharacterDatas wraps an array of entries, each with an id and
/// nested name and id info.
/// </summary>
public class CharacterDatas
{
    public CharacterDataClass[] CharacterDataArray {get; set;}

    public CharacterDatas()
    {

    }
}

public class CharacterDataClass
{
    public string charId { get; set; }
    public CharacterInfo characterInfo;

    public class CharacterInfo
    {
        public string name { get; set; }
        public string id { get; set; }
    }
}
