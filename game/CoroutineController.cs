/// <summary>
/// Host for coroutines that must outlive panels.
/// </summary>
public class CoroutineController : DDOLSingleton<CoroutineController>
{
}
