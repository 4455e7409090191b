-- Switches shelf-life management on for one item and sets the date and period of one stock record.
-- Historical document entries of the item that have no shelf-life date get the default.
IF EXISTS (SELECT * FROM sysobjects WHERE name = 'Proc_StartKFPeriod' AND type = 'P') DROP PROCEDURE Proc_StartKFPeriod
GO
CREATE PROCEDURE Proc_StartKFPeriod @ItemID int, @BatchNo nvarchar(255), @StockID int, @SPID int, @KFDate datetime, @KFPeriod int, @PeriodDate datetime, @AuxPropID int
AS
UPDATE t_ICItem SET FISKFPeriod = 1, FKFPeriod = @KFPeriod WHERE FItemID = @ItemID;
UPDATE ICInventory SET FKFDate = @KFDate, FKFPeriod = @KFPeriod
WHERE FItemID = @ItemID AND FBatchNo = @BatchNo AND FStockID = @StockID AND FStockPlaceID = @SPID AND FAuxPropID = @AuxPropID;
UPDATE ICStockBillEntry SET FKFDate = @KFDate, FKFPeriod = @KFPeriod, FPeriodDate = @PeriodDate
WHERE FItemID = @ItemID AND FKFDate IS NULL;
GO
