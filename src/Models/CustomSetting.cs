/*
 * A setting row keyed by a byte primary key, so keys range from 0 to 255. Update replaces only the
 * Value of an existing row.
 */
using System.ComponentModel.DataAnnotations;
using Sellerix.Purchases.Global.Common.Enums;

namespace Sellerix.Purchases.DAL.Models
{
    public class CustomSetting
    {
        [Key]
        public byte Key { get; set; }

        public string Value { get; set; }

        public CustomSetting() { }

        public CustomSetting(byte key, string value)
        {
            Key = key;
            Value = value;
        }

        public void Update(string value)
        {
            Value = value;
        }
    }
}
