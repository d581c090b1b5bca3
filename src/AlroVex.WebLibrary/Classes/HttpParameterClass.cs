/*
 * Holds one name and value pair as two strings that the constructor sets together and that stay
 * changeable afterwards, with no check for null or empty.
 */
namespace AlroVex.WebLibrary.Classes
{
    class HttpParameterClass
    {
        public HttpParameterClass(string parameterName, string parameterValue)
        {
            ParameterName = parameterName;
            ParameterValue = parameterValue;
        }

        public string ParameterName { get; set; }
        public string ParameterValue { get; set; }
    }
}
