using AutoMapper;
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Collections.Generic;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a TDao byte[] member to a TDto List&lt;string&gt; member.
    /// </summary>
    public class BlobToStringsValueResolver<TDto, TDao> : IMemberValueResolver<TDao, TDto, byte[], List<string>>
    {
    }
}
