namespace TalriRo.Expressions
{
    // value that be able to be queried
    public interface IValueObject
    {
        /// <summary>
        /// Returns object, so callers must check the runtime type and null.
        /// </summary>
        object GetValue();
    }
}
