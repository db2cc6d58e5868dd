using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Collections.Generic;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    /// <summary>
    /// Maps a TDto List&lt;string&gt; member to a TDao byte[] member.
    /// </summary>
    public class StringToBlobValueResolver<TDto, TDao> : AutoMapper.IMemberValueResolver<TDto, TDao, List<string>, byte[]>
    {
    }
}
