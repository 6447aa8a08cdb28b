namespace IBookComposer.Logic
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Runtime.InteropServices;
    using QuartzTypeLib;

    /// <summary>
    /// Class serving for loading all multimedia data which are not images or inking.
    /// </summary>
    [ExcludeFromCodeCoverage]
    internal class MultimediaDataLoader
    {
        #region Singleton pattern

        private MultimediaDataLoader()
        {
        }

        /// <summary>
        /// Setting MultimediaDataLoaderInstance to null makes the next get build a fresh instance.
        /// </summary>
        internal static MultimediaDataLoader multimediaDataLoaderInstance = null;

        private static readonly object padlock = new object();

        internal static MultimediaDataLoader MultimediaDataLoaderInstance
        {
            get
            {
                if (multimediaDataLoaderInstance == null)
                {
                    // Double-checked lock, so concurrent first calls still create only one
                    // instance.
                    lock (padlock)
                    {
                        if (multimediaDataLoaderInstance == null)
                        {
                            multimediaDataLoaderInstance =
                                new MultimediaDataLoader();
                        }
                    }
                }
                return multimediaDataLoaderInstance;
            }
            set
            {
                multimediaDataLoaderInstance = value;
            }
        }
        #endregion

        #region Loading audio resouces
        private FilgraphManager graphManager;
        private IMediaControl mp3control;

        /// <summary>
        /// Plays audio resource if it could be loaded
        /// </summary>
        /// <param name="fileName">Audio resource filepath</param>
        internal void PlayAudio(string fileName)
        {
            FileInfo fileInfo = null;

            if (!string.IsNullOrEmpty(fileName))
            {
                fileInfo = new FileInfo(fileName);

                if (fileInfo.Exists)
                {
                    try
                    {
                        // Each call stops and drops the previous filter graph, then builds a new
                        // one.
                        this.ClearTemporaryData();
                        this.graphManager =
                            new FilgraphManager();

                        this.mp3control = this.graphManager;

                        this.mp3control.RenderFile(fileName);
                        this.mp3control.Run();
                        int code = 0;
                        // An infinite timeout waits with no limit, so this call returns only when
                        // playback ends and blocks the calling thread until then.
                        this.graphManager.WaitForCompletion(System.Threading.Timeout.Infinite, out code);
                    }
                    catch (COMException)
                    {
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Stops audio currently played
        /// </summary>
        internal void StopAudio()
        {
            if (this.mp3control != null)
            {
                // The control is stopped before the reference is dropped so the current playback
                // ends.
                this.mp3control.Stop();
                this.mp3control = null;
            }

            if (this.graphManager != null)
            {
                this.graphManager = null;
            }
        }

        /// <summary>
        /// Clears all temporary resources for used audio data
        /// </summary>
        internal void ClearTemporaryData()
        {
            if (this.mp3control != null)
            {
                this.mp3control.Stop();
                this.mp3control = null;
            }

            if (this.graphManager != null)
            {
                // Unlike StopAudio, this also stops the graph through graphManager before
                // releasing it.
                this.graphManager.Stop();
                this.graphManager = null;
            }
        }
    }
}
