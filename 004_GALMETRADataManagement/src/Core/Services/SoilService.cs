/*
 * Serves soil lists for the current project by reading the list id from the project's Soil column
 * and then loading that list's row or items. Most other list operations are passed to
 * BaseServices.Lists with ListType.Soil. GetSoilListNames and GetSoilLists return empty results
 * when BaseServices.Lists is null, while the other delegating methods call it directly.
 * SetActiveSoilList and SaveSoilListChanges raise ProjectSoilSpecificationChanged after they
 * finish.
 */
namespace GALMETRA.DataManagement.Core.Services
{
	using System;
	using System.Data;
	using System.Collections.Generic;
	using System.Drawing;
	using GALMETRA.DataManagement.Core.Data;
	using GALMETRA.DataManagement.Data;

	internal class SoilService : DataService, ISoilService
    {
        #region Member Variables

        /// <summary>
        /// Holds the cached default image; it stays null until the first call to
        /// GetDefaultSoilImage.
        /// </summary>
        private Bitmap m_defaultSoilImage;

        #endregion

        #region Events

        public event EventHandler ProjectSoilSpecificationChanged;

        #endregion

        #region Constructor

        /// <summary>
        /// The executer is cast to IDatabaseAccessor, so an argument that does not implement that
        /// interface throws InvalidCastException here.
        /// </summary>
        public SoilService( IQueryExecuter queryExecuter )
            : base( (IDatabaseAccessor)queryExecuter )
        {
        }

        #endregion

        #region Public Methods

        public DataTable GetProjectSoilList()
        {
            // The project's Soil column holds the id of the soil list assigned to it; this query
            // reads that id for the current ProjectId.
            Query query = Query.Select( KnownTables.Project["Soil"] ).Where( Condition.Equal( KnownTables.Project["ID"], ProjectId ) );
            int soilListId = Convert.ToInt32( this.ExecuteScalar( query ) );

            // The id found above is matched against the ViewList Id column, so the result has one
            // row per matching list.
            query = Query.SelectAllFrom( KnownTables.ViewList ).Where( Condition.Equal( KnownTables.ViewList["Id"], soilListId ) );

            return ExecuteDataTable( query );
        }

        public DataTable GetProjectSoilItems()
        {
            Query query = Query.Select( KnownTables.Project["Soil"] ).Where( Condition.Equal( KnownTables.Project["ID"], ProjectId ) );
            int soilListId = Convert.ToInt32( this.ExecuteScalar( query ) );

            return GetSoilListItems( soilListId );
        }

        public List<string> GetSoilListNames()
        {
            if( BaseServices.Lists == null )
            {
                return new List<string>();
            }

            var lists = BaseServices.Lists.GetListsOfType( ListType.Soil );

            List<string> returnList = new List<string>();

            foreach( DataRow row in lists.Rows )
            {
                returnList.Add( row["Name"].ToString() );
            }

            return returnList;
        }

        public DataTable GetSoilLists()
        {
            if( BaseServices.Lists == null )
            {
                return new DataTable();
            }

            return BaseServices.Lists.GetListsOfType( ListType.Soil );
        }

        public void SetActiveSoilList( int soilListId )
        {
            BaseServices.Lists.SetActiveSoilList( soilListId );
            this.ProjectSoilSpecificationChanged?.Invoke( this, new EventArgs() );
        }

        public int GetActiveSoilListId()
        {
            // Takes Id from the first row of the project's list, so an empty result makes the
            // Rows[0] lookup throw.
            return Convert.ToInt32( GetProjectSoilList().Rows[0]["Id"] );
        }

        public void DeleteSoilList( int soilListId )
        {
            BaseServices.Lists.DeleteList( soilListId );
        }

        public DataTable GetSoilListItems( int soilListId )
        {
            return BaseServices.Lists.GetListData( soilListId, true );
        }

        public int AddSoilList( string name )
        {
            return BaseServices.Lists.AddList( name, ListType.Soil );
        }

        public void SaveSoilListChanges( DataTable soilListItems )
        {
            // Changes are written to the ViewListItem table before listeners are notified, so
            // handlers see the saved data.
            this.CommitTableChanges( KnownTables.ViewListItem, soilListItems );
            this.ProjectSoilSpecificationChanged?.Invoke( this, new EventArgs() );
        }

        public void RenameSoilList( int soilListId, string newName )
        {
            BaseServices.Lists.RenameList( soilListId, newName );
        }

        public Bitmap GetDefaultSoilImage()
        {
            // The bitmap is built once and the same instance is returned on every later call, so
            // all callers share it.
            if( this.m_defaultSoilImage == null )
            {
                SolidBrush brush = new SolidBrush( Color.FromArgb( 192, 208, 192 ) );
                // The result is a 32 by 32 pixel bitmap filled with one solid colour.
                m_defaultSoilImage = new Bitmap( 32, 32 );
                Graphics.FromImage( m_defaultSoilImage ).FillRectangle( brush, 0, 0, 32, 32 );
            }

            return m_defaultSoilImage;
        }

        #endregion
    }
}
