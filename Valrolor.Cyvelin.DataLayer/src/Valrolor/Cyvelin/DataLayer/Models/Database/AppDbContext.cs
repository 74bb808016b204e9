/*
 * Maps four cooling entity types to their tables and keys, then renames every mapped property to a
 * snake_case column. The database server version is fixed in code. Static helpers round thickness
 * for storage and stamp rows with the machine, user and local time.
 */
using System.Text.RegularExpressions;
using Microsoft.EntityFrameworkCore;

namespace Valrolor.Cyvelin.DataLayer.Models.Database
{
    /// <summary>
    /// The cooling tables of the hsm_cyvelin schema (schema.sql). The connection string comes from
    /// the VALROLOR_DB environment variable, else the local server.
    /// </summary>
    public class AppDbContext : DbContext
    {
        /// <summary>
        /// Expression-bodied, so the environment variable is read again on each access, and each
        /// new context picks up its current value.
        /// </summary>
        public static string ConnectionString =>
            Environment.GetEnvironmentVariable("VALROLOR_DB") ?? "Server=127.0.0.1;Port=3310;Database=hsm_cyvelin;User=root;";

        public DbSet<ValrolorCoolingAdaptation> ValrolorCoolingAdaptations { get; set; }
        public DbSet<ValrolorCoolingParameter> ValrolorCoolingParameters { get; set; }
        public DbSet<CoolingReport> CoolingReports { get; set; }
        public DbSet<ValrolorCoolingArchive> ValrolorCoolingArchives { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Giving the server version explicitly means no connection is opened just to detect
            // it.
            optionsBuilder.UseMySql(ConnectionString, ServerVersion.Create(10, 11, 0, Pomelo.EntityFrameworkCore.MySql.Infrastructure.ServerType.MariaDb));
        }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The composite key lets one piece hold several adaptation rows, told apart by their
            // update time.
            modelBuilder.Entity<ValrolorCoolingAdaptation>().ToTable("valrolor_cooling_adaptation").HasKey(x => new { x.PieceId, x.LastUpd });
            modelBuilder.Entity<ValrolorCoolingParameter>(e =>
            {
                e.ToTable("valrolor_cooling_parameter");
                // A shadow property: the key column exists only in the model, not on the class.
                e.Property<int>("Id");
                e.HasKey("Id");
            });
            modelBuilder.Entity<CoolingReport>().ToTable("valrolor_quenching_cr_app").HasKey(x => x.PieceId);
            // One archive row per piece and head offset, so a piece keeps a row for each position
            // along it.
            modelBuilder.Entity<ValrolorCoolingArchive>().ToTable("valrolor_cooling_archive").HasKey(x => new { x.PieceId, x.HeadOffset });

            // This has to run after the mappings above so that it sees every entity and shadow
            // property, and it replaces any column name set earlier; for example, PieceId becomes
            // piece_id, Top2Flow becomes top2_flow and FTValue becomes ftvalue.
            foreach (var entity in modelBuilder.Model.GetEntityTypes())
                foreach (var property in entity.GetProperties())
                    property.SetColumnName(Regex.Replace(property.Name, "([a-z0-9])([A-Z])", "$1_$2").ToLowerInvariant());
        }

        /// <summary>
        /// Thickness as stored: millimetres with two decimals.
        /// </summary>
        public static decimal GetThickness(float thickness) => System.Math.Round((decimal)thickness, 2);

        /// <summary>
        /// DateTime.Now is local time, not UTC; each overload stamps the same three fields.
        /// </summary>
        public static void FillCommonProperties(ValrolorCoolingAdaptation entity) =>
            (entity.Station, entity.Operator, entity.LastUpd) = (Environment.MachineName, Environment.UserName, DateTime.Now);

        public static void FillCommonProperties(CoolingReport entity) =>
            (entity.Station, entity.Operator, entity.LastUpd) = (Environment.MachineName, Environment.UserName, DateTime.Now);

        public static void FillCommonProperties(ValrolorCoolingArchive entity) =>
            (entity.Station, entity.Operator, entity.LastUpd) = (Environment.MachineName, Environment.UserName, DateTime.Now);

        public static void FillCommonProperties(PmPieceHistCooling entity) =>
            (entity.Station, entity.Operator, entity.LastUpd) = (Environment.MachineName, Environment.UserName, DateTime.Now);
    }
}
