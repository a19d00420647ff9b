/*
 * Keeps one shared store for three cached string lists: domains, local groups and local users.
 * Each list is read and replaced through its property, and the matching Formed flag reports
 * whether that list has been assigned. There is no locking, so each setter simply swaps the stored
 * reference.
 */
using System;
using System.Collections.Generic;

namespace GalsaZa.WebDAV.Server.Wizard4_5_3120_11
{
    sealed class DataSingleton
    {
        static readonly DataSingleton instance = new DataSingleton();
        private List<string> domainList;

        /// <summary>
        /// The explicit static constructor, even though it is empty, stops the type being marked
        /// beforefieldinit, so the instance is created when the class is first used.
        /// </summary>
        static DataSingleton()
        {
        }

        private DataSingleton()
        {
        }

        public static DataSingleton Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// True once any list, even an empty one, has been assigned. Assigning null makes it false
        /// again, and the same holds for the other two flags.
        /// </summary>
        public Boolean DomainListFormed
        {
            get { return domainList != null; }
        }

        public List<string> DomainList
        {
            get { return domainList; }
            set { domainList = value; }
        }

        List<string> localGroups = null;
        public List<string> LocalGroups
        {
            get { return localGroups; }
            set { localGroups = value; }
        }

        public bool GroupListFormed
        {
            get { return localGroups != null; }
        }

        List<string> localUsers = null;
        public List<string> LocalUsers
        {
            get { return localUsers; }
            set { localUsers = value; }
        }

        public bool UserListFormed
        {
            get { return localUsers != null; }
        }
    }
}
