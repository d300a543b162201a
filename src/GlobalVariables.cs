public class GlobalVariables
{
    /// <summary>
    /// This game's own store id, so that its own entry is left out of the promoted apps.
    /// </summary>
    public static string applicationID = "com.example.hiddenobjects";
}
