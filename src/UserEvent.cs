public static class UserEvent
{
    public const string USER_GOLDCHANGED = "USER_GOLDCHANGED";
    // the bean score changed
    public const string USER_MOLEORECHANGED = "USER_MOLEORECHANGED";
}
