/*
 * Immutable dictionary key that pairs a 64-bit id with a 16-bit field number. Equality compares
 * both parts, and the hash mixes them through HashCodeHelper.
 */
using System;

namespace EvlaVo.Cache
{
    public struct CacheTabUnitHdr
    {
        private readonly ulong _id;
        public ulong Id { get => _id; }
        private readonly ushort _field;
        public ushort Field { get => _field; }

        public CacheTabUnitHdr(ulong longid, ushort field)
        {
            this._id = longid;
            this._field = field;
        }
        
        public CacheTabUnitHdr(ushort lib, uint id, ushort field)
        {
            // Packs the library number into the low four decimal digits: lib 25 with id 1962 gives
            // 1962 * 10000 + 25 = 19620025.
            this._id = (ulong)id * 10000 + lib;
            this._field = field;
        }

        public override int GetHashCode()
        {
            return HashCodeHelper.Combine(_id.GetHashCode(), _field.GetHashCode());
        }

        public override bool Equals(object obj)
        {
            CacheTabUnitHdr other;

            // Any other type, including null, compares unequal. A boxed key is unboxed before its
            // fields are compared.
            if (obj is CacheTabUnitHdr)
                other = (CacheTabUnitHdr)obj;
            else
                return false;

            return other._id == _id && other._field == _field;
        }

        public static bool operator ==(CacheTabUnitHdr left, CacheTabUnitHdr right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CacheTabUnitHdr left, CacheTabUnitHdr right)
        {
            return !left.Equals(right);
        }
    }
}
