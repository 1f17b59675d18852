/*
 * Exception for invalid date input; the parameterless constructor supplies a fixed message.
 */
using System;

namespace PrineVo.Exceptions
{
    public class InvalidDateException : Exception
    {
        public InvalidDateException() : this("Nhập liệu ngày không đúng")
        {
        }

        public InvalidDateException(string message) : base(message)
        {
        }
    }
}
