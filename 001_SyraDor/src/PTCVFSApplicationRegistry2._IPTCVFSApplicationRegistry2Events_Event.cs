/*
 * Forwards application-registry notifications raised by a COM source to .NET delegates. The COM
 * side calls one of the three event methods, and the call is passed on only when the matching
 * delegate field is set. Each field the constructor leaves null is simply ignored.
 */
namespace SyraDor
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;
    
    
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class IPTCVFSApplicationRegistry2Events_SinkHelper : IPTCVFSApplicationRegistry2Events
    {
        
        public IPTCVFSApplicationRegistry2Events_OnApplicationAddedEventHandler m_OnApplicationAddedDelegate;
        
        public IPTCVFSApplicationRegistry2Events_OnApplicationDeletedEventHandler m_OnApplicationDeletedDelegate;
        
        public IPTCVFSApplicationRegistry2Events_OnApplicationModifiedEventHandler m_OnApplicationModifiedDelegate;
        
        /// <summary>
        /// Connection cookie that the registering code stores after Advise. It stays 0 until then,
        /// and Unadvise needs it to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;
        
        public void OnApplicationAdded(string bsKey, ref PTCVFSApplicationInfo pNewValue)
        {
            if ((this.m_OnApplicationAddedDelegate != null))
            {
                // The info structure goes by ref, so changes a handler makes to it reach the
                // caller of this method.
                this.m_OnApplicationAddedDelegate(bsKey, ref pNewValue);
            }
        }
        
        public void OnApplicationDeleted(string bsKey, ref PTCVFSApplicationInfo pOldValue)
        {
            if ((this.m_OnApplicationDeletedDelegate != null))
            {
                this.m_OnApplicationDeletedDelegate(bsKey, ref pOldValue);
            }
        }
        
        public void OnApplicationModified(string bsKey, ref PTCVFSApplicationInfo pOldValue, ref PTCVFSApplicationInfo pNewValue)
        {
            if ((this.m_OnApplicationModifiedDelegate != null))
            {
                this.m_OnApplicationModifiedDelegate(bsKey, ref pOldValue, ref pNewValue);
            }
        }
        
        internal IPTCVFSApplicationRegistry2Events_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_OnApplicationAddedDelegate = null;
            this.m_OnApplicationDeletedDelegate = null;
            this.m_OnApplicationModifiedDelegate = null;
        }
    }
}
