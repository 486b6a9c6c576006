/*
 * Tracks an RTD3 state for the host controller reached through the driver proxy and switches it.
 * GetState queries the controller once and reports Unsupported or Enabled. Disable takes a power
 * resource from the proxy and keeps its id, and Enable hands that id back. A state changes only
 * when the proxy call returns true.
 */
using ThunderboltUwdProxy;

namespace ThunderboltVisualScrutinizer
{
    public class RTD3Control
    {
        public enum State { Unsupported, Enabled, Disabled };
        private ThunderboltDriverProxy m_driverProxy;
        private bool m_initialized;
        /// <summary>
        /// Filled in by GetRtd3PowerResource during Disable and passed back to
        /// ReturnRtd3PowerResource in Enable, so it holds a usable id only while the state is
        /// Disabled.
        /// </summary>
        private ulong m_powerUniqueId;
        /// <summary>
        /// Holds Unsupported, the enum's first member, until GetState runs Init. Enable, Disable
        /// and InvertState never call Init, so GetState must run first for them to do anything.
        /// </summary>
        private State m_state;


        public RTD3Control(ThunderboltDriverProxy driverProxy)
        {
            m_driverProxy = driverProxy;
        }

        /// <summary>
        /// Queries the controller only on the first call, and later calls keep that result.
        /// </summary>
        private void Init()
        {
            if (m_initialized)
            {
                return;
            }

            m_initialized = true;

            HostControllerInfo hostControllerInfo = m_driverProxy.GetHostControllerInfo();
            if (hostControllerInfo == null)
            {
                m_state = State.Unsupported;
                return;
            }

            if (hostControllerInfo.RTD3State.Value == Rtd3State.Unsupported)
            {
                m_state = State.Unsupported;
                return;
            }

            m_state = State.Enabled;
        }

        public State GetState()
        {
            Init();
            return m_state;
        }

        public State Enable()
        {
            if (m_state == State.Disabled)
            {
                if (m_driverProxy.ReturnRtd3PowerResource(m_powerUniqueId))
                {
                    m_state = State.Enabled;
                }
            }

            return m_state;
        }

        public State Disable()
        {
            if (m_state == State.Enabled)
            {
                if (m_driverProxy.GetRtd3PowerResource(ref m_powerUniqueId))
                {
                    m_state = State.Disabled;
                }
            }

            return m_state;
        }

        /// <summary>
        /// An Unsupported state falls to the default branch and is returned as is, with no proxy
        /// call.
        /// </summary>
        public State InvertState()
        {
            switch (m_state)
            {
                case State.Enabled:
                    return Disable();
                case State.Disabled:
                    return Enable();
                default:
                    return m_state;
            }
        }
    }
}
