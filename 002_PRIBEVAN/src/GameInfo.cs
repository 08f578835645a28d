#if UNITY_EDITOR
using UnityEditor;
#endif

public class GameInfo
{
	public const string Filename = "GameInfo";
	public int DataModelVersion = 0;
    public int BuildVersion = 0;
}
