/*
 * A storage serializer that builds paths, checks whether data exists, and converts objects to and
 * from their stored form, either in memory or at a named, grouped location.
 */
using System;

namespace PRIBEVAN.Storage
{
    public interface IDataSerializer
    {
        string GetPath( string name, string group, StorageLocationType destination );

        bool Exists( string name, string group, StorageLocationType destination, bool addDefaultData = true );

        object Serialize( object obj );
        object Serialize( object obj, string name, string group, StorageLocationType destination );

        /// <summary>
        /// The generic overloads return TData directly; the others take a Type and return object.
        /// </summary>
        TData Deserialize<TData >( object obj );
        object Deserialize( object obj, Type type );
        TData Deserialize<TData>( string name, string group, StorageLocationType source );
        object Deserialize( Type type, string name, string group, StorageLocationType source );
    }
}
