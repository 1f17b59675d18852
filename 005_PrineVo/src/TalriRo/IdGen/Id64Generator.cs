using System;

namespace TalriRo.IdGen
{
    /// <summary>
    /// 64-bit time-ordered ids: milliseconds since 2020-01-01 UTC (41 bits), a generator number
    /// (10 bits) and a per-millisecond sequence (12 bits). Ids from one process never repeat and
    /// grow with time; the generator number keeps machines apart.
    /// </summary>
    public sealed class Id64Generator
    {
        private static readonly DateTime Epoch = new DateTime(2020, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private const int GeneratorBits = 10;
        private const int SequenceBits = 12;
        private const long MaxSequence = (1L << SequenceBits) - 1;

        /// <summary>
        /// Shared generator; its number comes from the machine name.
        /// </summary>
        public static Id64Generator ID { get; } = new Id64Generator(
            (Environment.MachineName ?? "").GetHashCode() & ((1 << GeneratorBits) - 1));

        private readonly object sync = new object();
        private readonly long generatorId;
        private long lastMs = -1;
        private long sequence;

        public Id64Generator(int generatorId)
        {
            if (generatorId < 0 || generatorId >= (1 << GeneratorBits))
                throw new ArgumentOutOfRangeException(nameof(generatorId));
            this.generatorId = generatorId;
        }

        public long NextId()
        {
            lock (sync)
            {
                long ms = CurrentMs();
                // A clock set back keeps counting from the last time used, so ids still grow.
                if (ms < lastMs) ms = lastMs;
                if (ms == lastMs)
                {
                    sequence = (sequence + 1) & MaxSequence;
                    if (sequence == 0)
                    {
                        // This millisecond is used up: wait for the next one.
                        while (ms <= lastMs) ms = CurrentMs();
                    }
                }
                else
                {
                    sequence = 0;
                }
                lastMs = ms;
                return (ms << (GeneratorBits + SequenceBits)) | (generatorId << SequenceBits) | sequence;
            }
        }

        private static long CurrentMs()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }
    }
}
