// Stand-in for SharedArray<T> of the SharedMemory NuGet package (not served), with only the members
// Valrolor.Packet.IP IPProcess and ProcessThread call. The array lives in a memory-mapped file /dev/shm/<name>
// (the directory set by VALROLOR_SHM_DIR if given), so any process opening the same name sees the
// same elements; the read and write locks are one named Mutex per buffer, held across processes.
using System.IO.MemoryMappedFiles;
using System.Runtime.CompilerServices;

namespace SharedMemory
{
    public class SharedArray<T> : IDisposable where T : struct
    {
        readonly MemoryMappedFile File;
        readonly MemoryMappedViewAccessor View;
        readonly Mutex Lock;
        readonly int ElementSize = Unsafe.SizeOf<T>();

        public int Length { get; }

        /// <summary>
        /// Creates the buffer with length elements; throws IOException if it exists already.
        /// </summary>
        public SharedArray(string name, int length)
        {
            var path = PathOf(name);
            // Made full size under a private name first, so a partner never opens it half made.
            var temp = path + "." + Environment.ProcessId + ".new";
            using (var stream = new FileStream(temp, FileMode.Create))
                stream.SetLength((long)length * ElementSize);
            try
            {
                System.IO.File.Move(temp, path, false);
            }
            finally
            {
                System.IO.File.Delete(temp);
            }
            (File, View, Lock, Length) = Open(name);
        }

        /// <summary>
        /// Opens the buffer another process created; throws FileNotFoundException if there is none.
        /// </summary>
        public SharedArray(string name)
        {
            (File, View, Lock, Length) = Open(name);
        }

        static string PathOf(string name) => (Environment.GetEnvironmentVariable("VALROLOR_SHM_DIR") ?? "/dev/shm") + "/" + name;

        (MemoryMappedFile, MemoryMappedViewAccessor, Mutex, int) Open(string name)
        {
            var path = PathOf(name);
            var length = (int)(new FileInfo(path).Length / ElementSize);
            var file = MemoryMappedFile.CreateFromFile(path, FileMode.Open, null, 0, MemoryMappedFileAccess.ReadWrite);
            return (file, file.CreateViewAccessor(), new Mutex(false, @"Global\" + path.Replace('/', '.')), length);
        }

        public T this[int index]
        {
            get
            {
                View.Read(Offset(index), out T value);
                return value;
            }
            set
            {
                View.Write(Offset(index), ref value);
            }
        }

        long Offset(int index)
        {
            if (index < 0 || index >= Length)
                throw new ArgumentOutOfRangeException(nameof(index));
            return (long)index * ElementSize;
        }

        /// <summary>
        /// Fills destination from the elements starting at startIndex.
        /// </summary>
        public void CopyTo(T[] destination, int startIndex = 0)
        {
            if (startIndex < 0 || startIndex + destination.Length > Length)
                throw new ArgumentOutOfRangeException(nameof(destination));
            View.ReadArray((long)startIndex * ElementSize, destination, 0, destination.Length);
        }

        /// <summary>
        /// Writes source into the elements starting at startIndex.
        /// </summary>
        public void Write(T[] source, int startIndex = 0)
        {
            if (startIndex < 0 || startIndex + source.Length > Length)
                throw new ArgumentOutOfRangeException(nameof(source));
            View.WriteArray((long)startIndex * ElementSize, source, 0, source.Length);
        }

        public void AcquireReadLock() => AcquireLock();
        public void ReleaseReadLock() => Lock.ReleaseMutex();
        public void AcquireWriteLock() => AcquireLock();
        public void ReleaseWriteLock() => Lock.ReleaseMutex();

        void AcquireLock()
        {
            try
            {
                Lock.WaitOne();
            }
            catch (AbandonedMutexException)
            {
                // A process died holding the lock; the wait still took it over.
            }
        }

        public void Close() => Dispose();

        public void Dispose()
        {
            View.Dispose();
            File.Dispose();
            Lock.Dispose();
        }
    }
}
