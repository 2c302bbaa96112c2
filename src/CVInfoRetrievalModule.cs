namespace Pelvevel.InfoRetrieval
{
    /// <summary>
    /// Defines all the static variables required for information retrieval module.
    /// </summary>
    public static class CVInfoRetrievalModule
    {
        // Logger
        public static Pelvevel.InfoMgmt.EventRecorder Recorder { get; set; }

        // Static Constructor
        static CVInfoRetrievalModule()
        {
            Recorder = new Pelvevel.InfoMgmt.EventRecorder( );
        }
    }
}
