namespace AccessLogic.NAVTicket
{
    // The ticket web service's client, named as AccessTrack.ws's type with no member in use.
    public class CheckTicket { }
}
