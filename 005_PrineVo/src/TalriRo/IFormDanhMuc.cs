namespace TalriRo
{
    /// <summary>
    /// Marks a catalogue (danh muc) form: MainUtil opens such forms in a tab host of their own,
    /// apart from the voucher forms. It has no members; forms only implement it.
    /// </summary>
    public interface IFormDanhMuc
    {
    }
}
