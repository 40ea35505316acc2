/// <summary>
/// Two scenes; Home is 0, so an unset SceneType means Home.
/// </summary>
public enum SceneType
{
	Home,
	Town,
}
