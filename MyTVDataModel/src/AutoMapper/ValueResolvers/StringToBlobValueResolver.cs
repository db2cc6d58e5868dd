/*
 * Turns a list of strings into UTF-8 JSON bytes for a blob column, the counterpart of
 * BlobToStringsValueResolver, which reads them back; for example, a list of Drama and Comedy
 * becomes the bytes of ["Drama","Comedy"].
 */
using MyTV.DataModel.Dao;
using MyTV.ServiceModel;
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;

namespace MyTV.DataModel.AutoMapper.ValueResolvers
{
    public class StringToBlobValueResolver<TDto, TDao> : global::AutoMapper.IMemberValueResolver<TDto, TDao, List<string>, byte[]>
    {
        /// <summary>
        /// A null list is written as [].
        /// </summary>
        public byte[] Resolve(TDto source, TDao destination, List<string> sourceMember, byte[] destMember, global::AutoMapper.ResolutionContext context)
        {
            return Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(sourceMember ?? new List<string>()));
        }
    }
}
