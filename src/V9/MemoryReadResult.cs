namespace ZenneRix.V9
{
    public class MemoryReadResult
    {
        public int Result { get; set; }
        /// <summary>
        /// Stays null until set; nothing ties its length to Result.
        /// </summary>
        public byte[] Data { get; set; }
    }
}
