namespace Interfaces
{
    /// <summary>
    /// A toolkit result: a category and a code within it, and their text.
    /// </summary>
    public abstract class IStatus
    {
        public abstract int Category { get; }

        public abstract int Code { get; }

        public abstract string Message { get; }

        public abstract void Dispose();
    }
}
