/// <summary>
/// Same pool as SimpleObjectPooler, under the name AIFugo's field uses.
/// </summary>
public class ObjectPooler : SimpleObjectPooler
{
}
