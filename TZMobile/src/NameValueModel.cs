/*
 * Serializable pair of a string name and a string value.
 */
using System;

namespace TZMobile
{
    [Serializable]
    public class NameValueModel
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
