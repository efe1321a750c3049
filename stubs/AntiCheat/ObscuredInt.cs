// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt (CodeStage.AntiCheat), written for this project from its callers.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    /// <summary>
    /// Unlike the toolkit's type, this stub keeps no fake copy of the value and reports nothing to
    /// a cheating detector.
    /// </summary>
    [Serializable]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        private int currentCryptoKey;
        private int hiddenValue;

        private ObscuredInt(int value)
        {
            currentCryptoKey = Random.Shared.Next(1, int.MaxValue);
            hiddenValue = value ^ currentCryptoKey;
        }

        private int Decrypt()
        {
            return hiddenValue ^ currentCryptoKey;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.Decrypt();
        }

        public static ObscuredInt operator ++(ObscuredInt input)
        {
            return new ObscuredInt(input.Decrypt() + 1);
        }

        public static ObscuredInt operator --(ObscuredInt input)
        {
            return new ObscuredInt(input.Decrypt() - 1);
        }

        public static bool operator ==(ObscuredInt a, ObscuredInt b)
        {
            return a.Decrypt() == b.Decrypt();
        }

        public static bool operator !=(ObscuredInt a, ObscuredInt b)
        {
            return a.Decrypt() != b.Decrypt();
        }

        public bool Equals(ObscuredInt other)
        {
            return Decrypt() == other.Decrypt();
        }

        public override bool Equals(object obj)
        {
            return obj is ObscuredInt && Equals((ObscuredInt)obj);
        }

        public override int GetHashCode()
        {
            return Decrypt().GetHashCode();
        }

        public override string ToString()
        {
            return Decrypt().ToString();
        }

        public string ToString(string format)
        {
            return Decrypt().ToString(format);
        }
    }
}
