using System.Threading;

namespace MTAutoImportManager
{
    /// <summary>
    /// Base of the import managers: the import runs once in DoWork on WorkThread, reports through
    /// OnNotify and leaves its outcome in Result.
    /// </summary>
    public abstract class AbstractImportManager : IImportManager
    {
        /// <summary>
        /// The worker thread; Execute starts it once.
        /// </summary>
        protected Thread WorkThread;

        /// <summary>
        /// Handed to the output on every batch: the import code or the parameters the manager was
        /// made with.
        /// </summary>
        protected object Parameters;

        private bool _result = false;
        protected bool Result
        {
            get { return _result; }
            set { _result = value; }
        }

        protected AbstractImportManager( string code )
        {
            Parameters = code;
            WorkThread = new Thread( DoWork );
        }

        protected AbstractImportManager( MTAutoImportParams param )
        {
            Parameters = param;
            WorkThread = new Thread( DoWork );
        }

        public event ImportManagerEvent.ImportManagerEventHandler OnNotify;

        /// <summary>
        /// Raised on the worker thread; a form that shows it must marshal with Control.Invoke.
        /// </summary>
        protected void Notify( object sender, ImportManagerEventArgs e )
        {
            if ( OnNotify != null )
                OnNotify( sender, e );
        }

        protected abstract void DoWork();

        public abstract bool Execute( object args );

        public void Cancel()
        {
            if ( IsAlive )
                WorkThread.Abort();
        }

        public bool IsAlive
        {
            get { return WorkThread.IsAlive; }
        }
    }
}
