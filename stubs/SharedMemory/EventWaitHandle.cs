// Stand-in for a named System.Threading.EventWaitHandle (a Windows named event; .NET on Linux throws
// PlatformNotSupportedException for named events), with only the members Valrolor.Packet.IP IPProcess and
// ProcessThread call. It is in the global namespace, so their code binds to it before the
// System.Threading import. An event is the FIFO /dev/shm/<name>.event (the directory set by
// VALROLOR_SHM_DIR if given), which any process can open: Set writes a byte, WaitOne waits for one
// and takes all that queued, so, as with an auto-reset event, sets made before a wait release that
// one wait.
using System.Runtime.InteropServices;

public unsafe class EventWaitHandle
{
    const int O_RDWR = 2, O_NONBLOCK = 0x800, EEXIST = 17, EINTR = 4;
    const short POLLIN = 1;

    [StructLayout(LayoutKind.Sequential)]
    struct PollFd { public int Fd; public short Events; public short REvents; }

    [DllImport("libc", SetLastError = true)] static extern int mkfifo(string path, uint mode);
    [DllImport("libc", SetLastError = true)] static extern int open(string path, int flags);
    [DllImport("libc", SetLastError = true)] static extern int pipe(int* fds);
    [DllImport("libc", SetLastError = true)] static extern int poll(PollFd* fds, nuint count, int timeout);
    [DllImport("libc", SetLastError = true)] static extern nint read(int fd, byte* buffer, nint count);
    [DllImport("libc", SetLastError = true)] static extern nint write(int fd, byte* buffer, nint count);
    [DllImport("libc")] static extern int close(int fd);

    // Non-blocking, so a Set never blocks on a full FIFO (it holds sets enough) and WaitOne can
    // take what queued. Held read-write, so opening never waits for a partner.
    readonly int Fifo;
    // Close writes to this pipe of its own to wake a WaitOne of this handle.
    readonly int WakeRead, WakeWrite;
    int Waiting;
    bool Closed;

    static string PathOf(string name) => (Environment.GetEnvironmentVariable("VALROLOR_SHM_DIR") ?? "/dev/shm") + "/" + name + ".event";

    public EventWaitHandle(bool initialState, EventResetMode mode, string name)
    {
        if (mkfifo(PathOf(name), 0x1B6) != 0 && Marshal.GetLastPInvokeError() != EEXIST)
            throw new IOException("Cannot make " + PathOf(name) + ", errno " + Marshal.GetLastPInvokeError());
        (Fifo, WakeRead, WakeWrite) = Open(name);
        if (initialState)
            Set();
    }

    EventWaitHandle(string name)
    {
        (Fifo, WakeRead, WakeWrite) = Open(name);
    }

    static (int, int, int) Open(string name)
    {
        var fifo = open(PathOf(name), O_RDWR | O_NONBLOCK);
        if (fifo < 0)
            throw new IOException("Cannot open " + PathOf(name) + ", errno " + Marshal.GetLastPInvokeError());
        int* wake = stackalloc int[2];
        if (pipe(wake) != 0)
            throw new IOException("Cannot make a pipe, errno " + Marshal.GetLastPInvokeError());
        return (fifo, wake[0], wake[1]);
    }

    public static EventWaitHandle OpenExisting(string name)
    {
        if (!File.Exists(PathOf(name)))
            throw new WaitHandleCannotBeOpenedException("No event named " + name);
        return new EventWaitHandle(name);
    }

    public bool Set()
    {
        byte signal = 1;
        write(Fifo, &signal, 1);
        return true;
    }

    /// <summary>
    /// Waits for a Set; false once the handle is closed.
    /// </summary>
    public bool WaitOne()
    {
        lock (this)
        {
            if (Closed)
                return false;
            Waiting++;
        }
        var fds = stackalloc PollFd[2];
        fds[0] = new PollFd { Fd = Fifo, Events = POLLIN };
        fds[1] = new PollFd { Fd = WakeRead, Events = POLLIN };
        var buffer = stackalloc byte[256];
        bool signaled = false;
        while (!signaled)
        {
            if (poll(fds, 2, -1) < 0 && Marshal.GetLastPInvokeError() != EINTR)
                break;
            // A closed handle leaves the sets queued to the FIFO to other waits.
            if (Volatile.Read(ref Closed))
                break;
            while (read(Fifo, buffer, 256) > 0)
                signaled = true;
        }
        lock (this)
        {
            Waiting--;
            if (Closed && Waiting == 0)
                CloseFiles();
            return signaled && !Closed;
        }
    }

    public void Close()
    {
        lock (this)
        {
            if (Closed)
                return;
            Closed = true;
            // A wait in progress closes the files when it returns.
            if (Waiting == 0)
                CloseFiles();
            else
            {
                byte wake = 1;
                write(WakeWrite, &wake, 1);
            }
        }
    }

    void CloseFiles()
    {
        close(Fifo);
        close(WakeRead);
        close(WakeWrite);
    }
}
