namespace WebServiceBusiness.Utils
{
    using System;

    public static class EnumExtensions
    {
        /// <summary>
        /// The code under which a value is stored: the member's name.
        /// </summary>
        public static string CodigoEnum(this Enum valor)
        {
            return valor.ToString();
        }
    }
}
