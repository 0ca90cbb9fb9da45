namespace Lornelia.Threading
{
    /// <summary>
    /// Enum representing the state a task is in.
    /// </summary>
    public enum TaskState
    {
        /// <summary>
        /// Init is the default value; Done, Cancelled and Error are the end states.
        /// </summary>
        Init,
        Running,
        Done,
        Cancelled,
        Error
    }
}
