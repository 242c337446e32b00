/// <summary>
/// Carries an integer event id with an untyped data payload, both set by the constructor.
/// </summary>
public class LTEvent
{
    public int id;
    public object data;

    public LTEvent( int id, object data )
    {
        this.id = id;
        this.data = data;
    }

}
