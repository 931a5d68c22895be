/// <summary>
/// Nests the event types used with EventService; MICRO_INPUT carries an int.
/// </summary>
public class MessageImp
{
    public class MICRO_INPUT : EventBaseArg<int>{}
    public class STOP_FALLOW : EventBase{}
    public class DIE : EventBase{}
    public class FAIL : EventBase{}
    public class SUCCESS : EventBase{}
}
