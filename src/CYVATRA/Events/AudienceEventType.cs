namespace CYVATRA.Events
{
    /// <summary>
    /// What happened to the audience. Initialized is the zero value that pooled events go back
    /// to; Audience sends it when a show's audience is set up.
    /// </summary>
    public enum AudienceEventType
    {
        Initialized,
        SatisfactionIncreased,
        SatisfactionDecreased
    }
}
