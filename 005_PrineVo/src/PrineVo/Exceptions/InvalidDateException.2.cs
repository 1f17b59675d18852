/*
 * Exception for bad date input; the parameterless constructor supplies a fixed default message.
 */
using System;

namespace PrineVo.Exceptions
{
    public class InvalidDateException : Exception
    {
        public InvalidDateException() : this("Nhập liệu ngày không đúng") { }
        public InvalidDateException(string message) : base(message) { }
    }
}
