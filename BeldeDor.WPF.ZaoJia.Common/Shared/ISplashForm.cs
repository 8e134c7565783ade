namespace BeldeDor.Win.ZaoJiaDb.Common
{
    /// <summary>
    /// The splash window that Splasher shows while the program starts.
    /// </summary>
    public interface ISplashForm
    {
        void SetStatusInfo(string NewStatusInfo);

        void SetProgressInfo(int intProgress);

        void SetBackgroup(string RuanJian);
    }
}
