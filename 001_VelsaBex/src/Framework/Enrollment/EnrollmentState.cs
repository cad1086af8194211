namespace Framework.Enrollment
{
    public enum EnrollmentState
    {
        NOT_STARTED = 0,
        DISCOVER,
        AUTHENTICATE,
        ENROLL,
        COMPLETE
    }
}
