/*
 * Finds and creates every job once, when the resolver is built, by reflection. It takes each
 * interface in this assembly that extends IJob, sits in a namespace starting with
 * ILoadSettingsJob's namespace, and has a name starting with "I". It then finds every concrete
 * class in any loaded assembly that implements such an interface and creates one instance of it.
 * The lookup methods only filter that fixed list, so each caller receives the same instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using MelviTra.Contracts.Core.JobManager;
using MelviTra.ServiceModel.Core.Enums;
using AutoMapper;

namespace MyTV.Core.Jobs
{
    public class JobResolver : IJobResolver
    {
        readonly List<IJob> jobs = null;
        [MethodImpl(MethodImplOptions.NoInlining)]
        public JobResolver()
        {
            Func<Type, bool> jobFilter =
                type => type.IsInterface && type.IsAbstract && typeof(IJob).IsAssignableFrom(type) && type.Namespace.StartsWith(typeof(Contracts.ILoadSettingsJob).Namespace) && type.Name.StartsWith("I");
            Func<Type, bool> implementationFilter =
                type => type.IsClass && type.IsAbstract == false;
            Func<Type, IEnumerable<Type>> getImplementations =
                type => AppDomain.CurrentDomain.GetAssemblies().SelectMany(assembly => assembly.GetTypes())
                    .Where(implementationFilter).Where(implementationType => type.IsAssignableFrom(implementationType));

            // A class implementing two matching interfaces is created twice, once for each
            // interface. A class without a public parameterless constructor makes
            // Activator.CreateInstance throw, so the resolver cannot be built.
            jobs = typeof(JobResolver).Assembly.GetTypes().Where(jobFilter)
               .Select(type => type)
               .Select(getImplementations)
               .SelectMany(implementations => implementations)
               .Select(type => (IJob)Activator.CreateInstance(type))
               .Where(newInstance => newInstance != null).ToList();
        }

        public IEnumerable<IJob> GetAll()
        {
            return jobs;
        }

        public IJob Get(string identifier)
        {
            // Returns null when no job has exactly this identifier.
            return jobs.FirstOrDefault(newInstance => newInstance.Identifier == identifier);
        }

        public IEnumerable<IJob> GetByType(JobType jobType, string identifier = null)
        {
            // A null or whitespace identifier returns every job of the type. Otherwise a job must
            // also contain the identifier as an ordinal, case-sensitive substring, so a short
            // fragment can match several jobs.
            return string.IsNullOrWhiteSpace(identifier) == false ? jobs.Where(x => x.Identifier.Contains(identifier)).Where(x => x.JobType == jobType) : jobs.Where(x => x.JobType == jobType);
        }


    }
}
