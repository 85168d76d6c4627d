/*
 * Exception that carries only a caller-supplied message and adds no fields of its own.
 */
using System;

namespace Visualizer
{
    internal class LoodsmanException : Exception
    {
        public LoodsmanException(string errorMsg)
            : base(errorMsg)
        {
        }
    }
}
