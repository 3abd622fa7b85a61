using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Sellerix.DAL.Repositories.Core.BaseRepositories;

/// <summary>
/// Base of the repositories over one entity set. Nothing here saves: the caller calls SaveChanges
/// on the context, as a unit of work.
/// </summary>
public abstract class BaseRepository<TEntity, TKey>
	where TEntity : class
{
	protected BaseRepository(DbContext dbContext)
	{
		DbSet = dbContext.Set<TEntity>();
	}

	protected DbSet<TEntity> DbSet { get; }

	protected TEntity Add(TEntity entity)
	{
		DbSet.Add(entity);
		return entity;
	}

	protected abstract TEntity CreateDefault(TKey id);

	protected abstract Expression<Func<TEntity, bool>> ByPk(TKey id);

	protected TEntity FindOrCreate(TKey id)
	{
		return DbSet.SingleOrDefault(ByPk(id)) ?? CreateDefault(id);
	}

	protected async Task<TEntity> FindOrCreateAsync(TKey id, CancellationToken? cancellationToken = default)
	{
		return await DbSet.SingleOrDefaultAsync(ByPk(id), cancellationToken ?? CancellationToken.None)
			?? CreateDefault(id);
	}

	protected IQueryable<TEntity> GetAsNoTracking()
	{
		return DbSet.AsNoTracking();
	}
}
