using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a TDao byte[] member to a TDto List&lt;string&gt; member.
    /// </summary>
    public class BlobToStringsValueResolver<TDto, TDao> : IMemberValueResolver<TDao, TDto, byte[], List<string>>
    {
        /// <summary>
        /// The blob holds UTF-8 JSON text, e.g. ["Drama","Comedy"]; no blob gives an empty list.
        /// </summary>
        public List<string> Resolve(TDao source, TDto destination, byte[] sourceMember, List<string> destMember, ResolutionContext context)
        {
            return sourceMember == null
                ? new List<string>()
                : JsonConvert.DeserializeObject<List<string>>(Encoding.UTF8.GetString(sourceMember));
        }
    }
}
