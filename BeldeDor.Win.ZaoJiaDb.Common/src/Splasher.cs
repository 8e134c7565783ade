/*
 * Shows one splash form and passes it status text, background and progress through the ISplashForm
 * interface, all through static state. Status and background values set before a form is attached
 * are kept and applied when Show attaches one. After that, every update is marshalled onto the
 * form's thread with Invoke. Show must come before updates can reach the form, and Close ends its
 * use.
 */
namespace BeldeDor.Win.ZaoJiaDb.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;

    public class Splasher
    {
        public static Form m_SplashForm;
        /// <summary>
        /// Same object as m_SplashForm, cast to ISplashForm. SetForm sets both together, and the
        /// update setters need both to be non-null.
        /// </summary>
        private static ISplashForm m_SpashFormImplement;
        private static Thread m_WindowThread;
        /// <summary>
        /// Holds a status set before any form exists, which SetForm replays. The buffer is not
        /// cleared afterwards.
        /// </summary>
        private static string m_StartStatus;
        private static string m_Backgroup;

        private delegate void StatusInfoHandler(string NewStatusInfo);
        private delegate void ProgressInfoHandler(int intProgress);

        [MethodImpl(MethodImplOptions.NoInlining)]
        static Splasher()
        {
            m_SplashForm = null;
            m_SpashFormImplement = null;
            m_WindowThread = null;
            m_StartStatus = string.Empty;
            m_Backgroup = string.Empty;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Show(Form FrmSplash)
        {
            // A recorded window thread makes Show return without doing anything.
            if (m_WindowThread != null)
                return;
            if (FrmSplash == null)
            {
                throw new Exception("Should not call Splasher with null for the Type parameter...");
            }
            // Attaching first lets buffered status and background reach the form before it becomes
            // visible.
            SetForm(FrmSplash);
            m_SplashForm.Show();
        }

        public static string Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                if (m_SpashFormImplement == null || m_SplashForm == null)
                {
                    m_StartStatus = value;
                }
                else
                {
                    try
                    {
                        // Invoke runs the update on the form's thread and waits for it.
                        // Exceptions, such as those from a closed form, are swallowed.
                        m_SplashForm.Invoke(new StatusInfoHandler(delegate(string str)
                        {
                            m_SpashFormImplement.SetStatusInfo(str);
                        }), value);
                    }
                    catch
                    {

                    }
                }
            }
        }

        public static int IntProgress
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Unlike Status, a progress value set before a form exists is dropped, and Invoke
                // failures here reach the caller.
                if (m_SpashFormImplement == null || m_SplashForm == null)
                    return;
                m_SplashForm.Invoke(new ProgressInfoHandler(delegate(int progress)
                {
                    m_SpashFormImplement.SetProgressInfo(progress);
                }), value);
            }
        }

        public static string Backgroup
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                // Buffered like Status before a form exists, but it reuses the string delegate and
                // does not catch Invoke failures.
                if (m_SpashFormImplement == null || m_SplashForm == null)
                {
                    m_Backgroup = value;
                }
                else
                    m_SplashForm.Invoke(new StatusInfoHandler(delegate(string str)
                    {
                        m_SpashFormImplement.SetBackgroup(str);
                    }), value);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Close()
        {
            // Without a window thread, the form is closed directly on the calling thread.
            if (m_WindowThread == null && m_SplashForm != null)
            {
                m_SplashForm.Close();
            }
            else if (m_WindowThread != null && m_SplashForm != null)
            {
                try
                {
                    m_SplashForm.Invoke(new MethodInvoker(m_SplashForm.Close));
                }
                catch (Exception)
                {

                }
                // Cleared even when Invoke failed, so a later Show can attach a new form.
                m_WindowThread = null;
                m_SplashForm = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetForm(Form b)
        {
            m_SplashForm = b;
            m_SpashFormImplement = b as ISplashForm;
            if (m_SplashForm == null)
            {
                throw new Exception("Should call the function SetOpacity, and set type Form ");
            }
            if (m_SpashFormImplement == null)
            {
                throw new Exception("Should implement interface ISplashForm \n 请复制程序包“Code\\SplashForm”文件夹中的“ISplashForm.cs” 到当前项目中 ");
            }
            if (!string.IsNullOrEmpty(m_StartStatus))
                m_SpashFormImplement.SetStatusInfo(m_StartStatus);
            if (!string.IsNullOrEmpty(m_Backgroup))
                m_SpashFormImplement.SetBackgroup(m_Backgroup);
        }
    }
}
